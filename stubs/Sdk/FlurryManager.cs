// Stand-in for the game's wrapper over the Flurry analytics SDK: it takes the events and sends nothing anywhere.
public class FlurryManager
{
	public enum FLURRY_EVENT_TYPE
	{
		ON_STAGE_CLEAR,
		ON_COUNT_TOWER,
		ON_GAME_OVER,
		ON_GAME_RESTART,
		ON_USE_ETHER,
		ON_SILVER_EYE,
		ON_ATTAIN_CRYSTAL,
		ON_PURCHASE_CARD,
		ON_COMPOSE_CARDS
	}

	static FlurryManager instance;

	public static FlurryManager GetInstance
	{
		get
		{
			if (instance == null)
			{
				instance = new FlurryManager();
			}
			return instance;
		}
	}

	public void LogEvent(FLURRY_EVENT_TYPE type, params string[] args)
	{
	}

	public void EndTimedEvent(string eventName)
	{
	}
}
