/*
 * When a Player-tagged collider enters, plays the death animation once and the attached audio,
 * then disables this object's capsule collider.
 */
using UnityEngine;

public class AnimationOnTrigger : MonoBehaviour {

	public AnimationClip aniClip;
	
	void OnTriggerEnter(Collider other)
	{
		
		if (other.gameObject.tag == "Player")
		{
			animation["death"].wrapMode = WrapMode.Once;
			animation.Play("death");
			gameObject.audio.Play();
			gameObject.GetComponent<CapsuleCollider>().enabled = false;
		}
	}
}
