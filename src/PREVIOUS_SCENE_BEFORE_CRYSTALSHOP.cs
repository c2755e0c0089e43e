/*
 * Enumerates three scene choices plus NONE, with implicit values zero to three.
 */
using UnityEngine;

public enum PREVIOUS_SCENE_BEFORE_CRYSTALSHOP
{
	THEME_SELECT_STAGE, STAGE_SELECT_STAGE, SPECIAL_UPGRADE_STAGE, NONE
}
