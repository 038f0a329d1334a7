/*
 * Clears the first-time flag at start, then, unless ads were removed, shows ad sequence 3 and
 * counts the showing.
 */
using UnityEngine;

public class FinalSceneAds : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		GameManager.Instance.IsFirstTime = false;
		if (!PlayerPrefsX.GetBool("cs_unlock_remove_ads") && !GameManager.Instance.IsFirstTime)
		{
			TordeTra.Instance.ShowSequence(3);
			GameManager.Instance.SelSceneAdsCounter ++;
		}
	}
}
