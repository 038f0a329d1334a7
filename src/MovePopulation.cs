/*
 * Walks its object back and forth between its start and destPoint: each finished iTween move turns
 * it 180° about Y, moves destPoint onto the leg's start, and starts the next leg.
 */
using UnityEngine;

public class MovePopulation : MonoBehaviour {

	public GameObject destPoint;
	private Vector3 iniPos;
	private float currentAngle;
	public float time;

	void Start () {
		animatePopulation();
		currentAngle = this.gameObject.transform.eulerAngles.y;
	}

	void animatePopulation()
	{
		iniPos  = this.gameObject.transform.position;
		iTween.MoveTo(this.gameObject,iTween.Hash("position",destPoint.transform.position,"easeType",iTween.EaseType.linear,"time",time,"onComplete","reverseAnim","oncompletetarget",this.gameObject));
	}

	void reverseAnim()
	{
		currentAngle += 180;
		this.gameObject.transform.rotation = Quaternion.Euler(0f,currentAngle,0f);
		destPoint.transform.position = iniPos;

		animatePopulation();
	}
}
