/*
 * Template data for a wave-bar icon: the Flash symbol name that Clip_WaveInfo attaches, plus scale
 * values.
 */
using UnityEngine;
using Scaleform;

public class Clip_WaveInfoUnitIcon : UIClip
{
	public int scaleX = 100;
	public int scaleY = 100;
	
	public string icon_clipName = string.Empty;
}
