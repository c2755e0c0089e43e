// Stand-in for the developers' TCP debug logger: it takes the line and sends it nowhere (the server it names is a developer's machine).
public static class TCPLogger
{
	public static void Log(string text)
	{
	}
}
