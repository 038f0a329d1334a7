using UnityEngine;

public class TargetOnTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider c)
	{
		// Any collider whose object name contains "Player" matches. It only logs.
		if(c.collider.gameObject.name.Contains("Player"))
			Debug.Log("Car Collides");
	}
}
