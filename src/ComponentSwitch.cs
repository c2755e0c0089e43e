/*
 * Holds build-wide settings as static read-only values: version parts, text values, feature flags,
 * the build target and the store market. Other classes read them directly; for example, IPSetGUI
 * draws its panel only when openSecretChamber is true. Because every member is static and
 * read-only, changing behaviour means editing the initialisers here and rebuilding.
 */
using System;
using UnityEngine;

public static class ComponentSwitch
{
	public static readonly string versionMajor = "1";
	public static readonly string versionMinor = "1";
	public static readonly string versionBuild = "6";
	public static readonly string versionExtra = "20130528";
	public static readonly string CopyRight = "Published by GalraRex";
	public static readonly string InitCrystalPoint = "500";
	public static readonly string GameIndex = "2311";
	public static readonly string Op_GK_VerCode = "2";
	
	/// <summary>
	/// Joins "v" with the major, minor and build parts separated by dots, giving "v1.1.6" with the
	/// current values; versionExtra is left out.
	/// </summary>
	public static string Version {
		get { return "v" + versionMajor + "." + versionMinor + "." + versionBuild; }
	}
	
	public static readonly bool flurryForOptimusG = false;
	public static readonly bool flurryForOptimusGK = false;
	public static readonly bool flurryForSandBox = false;
	public static readonly bool protectForOptimusG = false;
	public static readonly bool protectForOptimusGK = false;
	public static readonly bool c2sHub = true;
	public static readonly bool c2sMopub = false;
	public static readonly bool c2sActiveUser = true;
	public static readonly bool c2sChartboost = false;
	public static readonly bool c2sTapjoy = true;
	public static readonly bool c2sNewsbanner2 = true;
	/// <summary>
	/// If this value is true, All stages can be useable on stage select.
	/// </summary>
	public static readonly bool All_Stage_Unlock = false;
	public static readonly bool AdEnabled = false;
	public static readonly bool inAppModule = true;
	public static readonly bool GMSEnabled = true;
	
	public static readonly bool optimizeMapFXforiPhone4 = false;
	public static readonly bool AddPostFX4OptimusG = false;
	/// <summary>
	/// IPSetGUI.OnGUI draws nothing while this is false, so the server settings panel stays hidden.
	/// </summary>
	public static readonly bool openSecretChamber = false;
	public static readonly bool openDebugModeForUsers = false;
	public enum SWF_TYPE
	{
		GALRAREX_IOS_PAID,
		LG,
		GALRAREX_IOS_FREE,
		GALRAREX_ANDROID,
		NONE
	}
	
	/// <summary>
	/// Selects the one SWF_TYPE member this build targets.
	/// </summary>
	public static readonly SWF_TYPE swf_Type = SWF_TYPE.GALRAREX_ANDROID;
	/// <summary>
	/// Members have explicit, non-consecutive values, so an int cast yields those numbers, not
	/// declaration positions; reordering members keeps their values, but editing a number changes
	/// what a cast produces.
	/// </summary>
	public enum MARKET
	{
		APPLE_APPSTORE = 0,
		GOOGLE_PLAY = 15,
		T_STORE = 2,
		OLLEH = 3,
		OZ = 4,
		LebiBilling = 8,
		NONE = 9
	}
	public static readonly MARKET marketType = MARKET.GOOGLE_PLAY;
	
	public static readonly bool turnLightProbeOnForLG = true;
	public static readonly bool changeStage17WaterPrefabToHD = true;
	public static readonly bool isAPKSplit= false;
	public static readonly bool isFirstPatchApply = true;
	
}
