using UnityEngine;

/// <summary>
/// Switches the battle's weather (a Weather code, 4 to 7), which the HUD's weather clip shows.
/// </summary>
public class WeatherChange
{
	private WeatherChange() { }

	public static WeatherChange GetInstance
	{
		get { return Singleton<WeatherChange>.GetInstance; }
	}

	public void ChangeWeather(int weatherCode)
	{
		foreach (GameObject clip in GameObject.FindGameObjectsWithTag("SF_Clip"))
		{
			if (clip.name == "Clip_WeatherInfo")
				clip.GetComponent<Clip_WeatherInfo>().SetWeatherInfo((Weather)weatherCode);
		}
	}
}
