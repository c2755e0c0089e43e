/*
 * Each member takes its value from WaveConstant, so Rainy is 4, Sunny 5, Magnetic 6 and Cloudy 7.
 */
using UnityEngine;

public enum Weather
{
	Sunny = WaveConstant.WEATHER_SUNNY, Rainy = WaveConstant.WEATHER_RAINY,
	Magnetic = WaveConstant.WEATHER_MAGNETIC, Cloudy = WaveConstant.WEATHER_CLOUDY
}
