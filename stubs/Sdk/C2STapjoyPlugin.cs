// Stand-in for the Tapjoy offer-wall plugin: it accepts the calls; no offer is shown and no points are ever earned.
public class C2STapjoyPlugin
{
	public void setNotifier(string gameObjectName, string method)
	{
	}

	public void setLog(bool log)
	{
	}

	public void setConnectInfo(string appId, string secretKey)
	{
	}

	public void tapjoyConnect()
	{
	}

	public void showOffers()
	{
	}

	public void getPoints()
	{
	}

	public void getFeaturedApp()
	{
	}

	public void spendPoints(int points)
	{
	}
}
