using UnityEngine;

public class Testing : MonoBehaviour {
	
	private GameObject Car;
	private Collider carCollider;
	
	private GameObject FLTyre;
	private GameObject FRTyre;
	private GameObject RLTyre;
	private GameObject RRTyre;
	// Use this for initialization
	void Start () {
		// The wheels are looked up once by name and must exist when Start runs.
		FLTyre = GameObject.Find("WheelFL");
		FRTyre = GameObject.Find("WheelFR");
		RLTyre = GameObject.Find("WheelRL");
		RRTyre = GameObject.Find("WheelRR");
		
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
	}
	// Update is called once per frame
	void Update () {
		
		// The race counts as won while both left wheels are inside this object's bounds. The check
		// repeats every frame they stay there.
		if (isPointlieInRect(FLTyre.transform.position))
		{
			if (isPointlieInRect(RLTyre.transform.position))
			{
				Debug.Log("You win !");
				// A won race opens the next track, and never closes one.
				PlayerPrefs.SetInt("trackcounter", System.Math.Max(PlayerPrefs.GetInt("trackcounter", 1), GameManager.Instance.currentLevel + 1));
			}
		}
	}
	
	
	private bool isPointlieInRect(Vector3 points)
	{
		// Bounds is an axis-aligned box, so for a rotated collider it covers more than the shape.
		if(this.gameObject.collider.bounds.Contains(points))
		{
			return true;
		}
		
		return false;
	}
}
