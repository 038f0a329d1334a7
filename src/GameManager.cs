/// <summary>
/// The state that the screens share within one run of the game.
/// </summary>
public class GameManager
{
	private static GameManager _instance;

	public static GameManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameManager();
			}
			return _instance;
		}
	}

	public int currentLevel;
	// True until the first race starts: no ads show before it.
	public bool IsFirstTime = true;
	public int playerselected;
	public int selectedWeather;
	public int SelSceneAdsCounter;
}
