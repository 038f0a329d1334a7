/*
 * Turns this object to face the current level's spawned car each frame, once a name lookup made
 * one second after start has found it; until then nothing rotates.
 */
using UnityEngine;
using System.Collections;

public class ArrowHead : MonoBehaviour {
	
	GameObject healthBar;
	GameObject target;
	IEnumerator Start () {	
	healthBar = GameObject.Find("healthBar");

		yield return new WaitForSeconds(1);
		target = GameObject.Find("Car" + GameManager.Instance.currentLevel + "(Clone)");
	}
	// Update is called once per frame
	void Update () 
	{
		if(target)
		{
			transform.LookAt(target.transform);
		}
	}
}
