using System;

/// <summary>
/// Starts the game (with the GMS server stand-in on this machine) and reads commands from standard
/// input, one a line, printing the renderer log and the game's log.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Gms.GmsServer gms = null;
		if (Environment.GetEnvironmentVariable("GMS_SERVER_URL") == null)
		{
			gms = new Gms.GmsServer(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "gms-server.json"));
			gms.Start();
			Environment.SetEnvironmentVariable("GMS_SERVER_URL", gms.Url);
		}

		GameHost host = new GameHost(Console.WriteLine);
		host.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!host.Execute(line))
				break;
		}

		if (gms != null)
			gms.Stop();
		return 0;
	}
}
