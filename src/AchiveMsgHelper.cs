/*
 * Maps achievement numbers 1 to 44 to message IDs and shows the message on whichever movie exists.
 * It tries the in-game HUD first and then the special-upgrade screen.
 */
using UnityEngine;
using System.Collections.Generic;
public class AchiveMsgHelper
{
	// private: MAKE SINGLETON
	private AchiveMsgHelper()
	{
		int[] msgs = new int[]{
								 1101, 1102, 1103, 1104, 1105, 1106, 1107, 1108, 1109, 1110, 1111, 
								1112, 1113, 1114, 1115, 1116, 1117, 1118, 1119, 1120, 1121, 1122,
								1123, 1124, 1125, 1126, 1127, 1128, 1129, 1130, 1131, 1132, 1133,
								1134, 1135, 1136, 1137, 1138, 1139, 1140, 1141, 1142, 1143, 1144
							};
		achiveLocals = new Dictionary<int, int>(msgs.Length);
		// Keys start at 1, so achievement 1 maps to 1101 and achievement 44 maps to 1144.
		for (int i = 1; i <= msgs.Length; ++i)
			achiveLocals.Add(i, msgs[i-1]);
	}
	
	// singleton 
	public static AchiveMsgHelper GetInstance
	{
		get { return Singleton<AchiveMsgHelper>.GetInstance; }
	}
	
	Dictionary<int, int> achiveLocals;
	
	public void ShowAchivement( int achiveNum)
	{
		// An achiveNum outside 1..44 makes the indexer throw KeyNotFoundException.
		int msgID = achiveLocals[achiveNum];
		
		UI_Scene_BattleField pBattleField = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		if (pBattleField != null)
		{
			pBattleField.SetAchivementMsg(msgID);
			return ;
		}
		
		// Reached only when no in-game HUD movie is found; if neither movie exists, nothing is
		// shown.
		UI_Scene_SpecialUpgrade pSpeicalUp = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
		if (pSpeicalUp != null)
		{
			pSpeicalUp.SetAchivementMsg(msgID);
			return ;
		}
	}
	
}
