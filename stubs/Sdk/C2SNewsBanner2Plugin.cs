// Stand-in for the publisher's news-banner (cross-promotion) plugin: it accepts the calls and shows nothing.
public class C2SNewsBanner2Plugin
{
	public void setNotifier(string gameObjectName, string method)
	{
	}

	public void setCPINotifier(string gameObjectName, string method)
	{
	}

	public void init(int position, int a, int b)
	{
	}

	public void show()
	{
	}

	public void hide()
	{
	}

	public void suspend()
	{
	}

	public void resume()
	{
	}
}
