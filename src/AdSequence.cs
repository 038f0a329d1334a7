public enum AdNetwork
{
	EMPTY, ADMOBINTERSTITIAL, CHARTBOOST, LEADBOLTALERT, LEADBOLTINTERSTITIAL, LEADBOLTAUDIO, HEYZAP
};

/// <summary>
/// A rotation of ad networks, filled in the inspector on TordeTra. Count is the next slot to show.
/// </summary>
[System.Serializable]
public class AdSequence
{
	public AdNetwork[] adSequence;
	public bool skipFirst;
	[System.NonSerialized]
	public int Count;
	[System.NonSerialized]
	public bool isFirst = true;
}
