/*
 * Shows the weather by sending the clip to the frame three below the Weather value, once the clip
 * exists.
 */
using UnityEngine;

public class Clip_WeatherInfo : MonoBehaviour
{
	public void SetWeatherInfo(Weather weatherState)
	{
		UIClip uiClip = this.GetComponent<UIClip>();
		
		if(uiClip.flashclip != null)
		{
			uiClip.flashclip.GotoAndStop((int)weatherState - 3);
		}
	}
}
