// Stand-in for the MoPub ad plugin (switched off by ComponentSwitch.c2sMopub): it accepts the calls and shows no ad.
public class C2SMopubPlugin
{
	public void setLog(bool log)
	{
	}

	public void conversionTracking(string appId)
	{
	}

	public string getVersion()
	{
		return "C2SMopubPlugin stand-in";
	}

	public void setNotifier(string gameObjectName, string method)
	{
	}

	public void setMopubID(int slot, string adUnitId)
	{
	}

	public void create(int slot)
	{
	}

	/// <summary>The stand-in has no screen: it hands the size kind back unchanged.</summary>
	public int getScreenSize(int kind)
	{
		return kind;
	}

	public void setAdProperty(int slot, int a, int size, int position)
	{
	}

	public void setVisible(int slot, int visible)
	{
	}

	public void destroy(int slot)
	{
	}
}
