using UnityEngine;

/// <summary>
/// Switches the battle's weather.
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
		throw new System.NotImplementedException();
	}
}
