/*
 * On start, looks up three cars and two cameras by name, then logs a message if Car_1 is active.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

	GameObject car_1;
	GameObject car_2;
	GameObject car_3;
	GameObject mainCamera;
	GameObject longDistanceCamera;
	// Use this for initialization
	void Start ()
	{
		car_1 = GameObject.Find("Car_1");
		car_2 = GameObject.Find("Car_2");
		car_3 = GameObject.Find("Car_3");
		mainCamera = GameObject.Find("Main_Camera");
		longDistanceCamera = GameObject.Find("longCamera");
		
		// Throws if no active object named Car_1 exists, because Find then returns null.
		if(car_1.activeInHierarchy == true)
		{
			Debug.Log ("Car1 is active");
		}
	
	}
}
