// Stand-in for the publisher's active-user / terms-agreement plugin: it accepts the calls and shows nothing.
public class C2SActiveUserPlugin
{
	public void setLogged(bool logged)
	{
	}

	public void setUserAgreeCallback(string gameObjectName, string method)
	{
	}

	public void setEnableUserAgreeUI()
	{
	}

	public void start()
	{
	}

	public void showAppVersionCheckDialog()
	{
	}

	public void showUserAgreeTerms()
	{
	}

	public void onApplicationPaused()
	{
	}

	public void onApplicationResumed()
	{
	}
}
