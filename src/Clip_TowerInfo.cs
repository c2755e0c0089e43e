/*
 * Fills a Scaleform tower info panel with a tower's name, three stat bars compared against a
 * reference tower, and card bonus percentages, and shows or hides it. Start polls the UIClip every
 * 0.1 s until its Flash clip exists, because the other methods return early or fail while the clip
 * is null. ShowTowerInfoWIndow makes the panel visible and then calls SetTowerInfo. SetTowerInfo
 * stores the tower ID so SetLocalString can restore the localized name when labels are refreshed.
 * Each stat bar is drawn by jumping a clip to the frame whose number is the stat value.
 */
using UnityEngine;
using System.Collections;
using Scaleform;
using GFx = Scaleform.GFx;

public class Clip_TowerInfo : MonoBehaviour
{
	private GFx.Value	towerInfoClip = null;
	string				TowerLevelText;

	/// <summary>
	/// Reference tower that the selected tower's stats are compared against; it stays -1 unless
	/// assigned from outside this class.
	/// </summary>
	public int srcTowerId = -1;						//정보창에 뜨는 기본 타워
	/// <summary>
	/// ID of the tower last shown by SetTowerInfo, or -1 before the first one; SetLocalString uses
	/// it to rewrite the name.
	/// </summary>
	int toweridforlocal = -1;

	// Use this for initialization
	IEnumerator Start ()
	{
        while (towerInfoClip == null)
        {
            towerInfoClip = GetComponent<UIClip>().flashclip;
            yield return new WaitForSeconds(0.1f);
        }

        // Labels are localized here only when this switch is set; otherwise they stay as they are
        // until ResetLocalString is called.
        if (ComponentSwitch.c2sHub)
        {
            SetLocalString();
        }
    }

	public void ShowTowerInfoWIndow(int towerid, string towername)
	{
		// Read again on every call, so this works even before Start's polling has finished.
		towerInfoClip = GetComponent<UIClip>().flashclip;
		// A tower ID of 0 leaves the panel unchanged.
		if (towerInfoClip == null || towerid == 0)
		{
			return;
		}
		
		// Visibility here goes through the display info, which is read, changed and written back
		// as a whole; SetTowerInfo uses the visible property instead.
		Scaleform.SFDisplayInfo	displayInfo = towerInfoClip.GetDisplayInfo();
		displayInfo.Visible = true;
		towerInfoClip.SetDisplayInfo(displayInfo);

		SetTowerInfo(towerid);
	}

	public void DisableTowerInfoWIndow()
    {
        if (towerInfoClip == null)
        {
            return;
        }

        Scaleform.SFDisplayInfo displayInfo = towerInfoClip.GetDisplayInfo();
        displayInfo.Visible = false;
        towerInfoClip.SetDisplayInfo(displayInfo);
    }

	/// <summary>
	/// Sell, direction and empty button IDs hide the panel instead of filling it.
	/// </summary>
	public void SetTowerInfo(int selectTowerID)
    {
        if (towerInfoClip == null)
        {
            return;
        }

        //Clip 지우기 위해 예외처리
        if (selectTowerID == Clip_TowerBuildButton.ID_Sell || selectTowerID == Clip_TowerBuildButton.ID_TowerDir || selectTowerID == Clip_TowerBuildButton.ID_NONE)
        {
            towerInfoClip.visible = false;
            return;
        }
		
        GFx.Value towernamemember = towerInfoClip.GetMember("info_text");
        towernamemember.SetMember("text", CTowerTemplate.GetTowerLocalName(selectTowerID));

        CTowerTemplate selecttower = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(selectTowerID);
        CTowerTemplate srctower = null;
        // IDs ending in 1 are compared with themselves, so both bars match; any other ID is
        // compared with srcTowerId. Example: 21 % 10 = 1 uses tower 21 for both, while 23 uses the
        // srcTowerId template as the base bar.
        if (selectTowerID % 10 != 1)
        {
            srctower = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(srcTowerId);
        }
        else
        {
            srctower = selecttower;
        }
		
		SetTowerInfoBar("damage_bar", srctower.GetAtkPower(), "upgrade_damage_bar", selecttower.GetAtkPower());
		SetTowerInfoBar("fireRate_bar", srctower.GetFireRate(), "upgrade_fireRate_bar", selecttower.GetFireRate());
		SetTowerInfoBar("range_bar", srctower.GetAttackRange(), "upgrade_range_bar", selecttower.GetAttackRange());
		
		// Card bonuses follow the comparison tower, not the selected one.
		SetCardEffectValue(srctower.m_ModelID);

		// Kept so SetLocalString can set the name again later.
		toweridforlocal = selecttower.m_ModelID;
		
		towerInfoClip.visible = true;
    }

	/// <summary>
	/// Sets the three upgrade bars straight from one tower's stats, or to frame 1 for no tower or
	/// the barricade; each stat is truncated to a frame number, so an attack power of 7.8 shows
	/// frame 7.
	/// </summary>
	void SetUpgradeTowerInfo(int upTowerID)
	{
		float damageDefaultValue = 1f;
		float firerateDefaultValue = 1f;
		float rangeDefaultValue = 1f;

		GFx.Value damageUpgradeMember = towerInfoClip.GetMember("upgrade_damage_bar");
		GFx.Value firerateUpgradeMember = towerInfoClip.GetMember("upgrade_fireRate_bar");
		GFx.Value rangeUpgradeMember = towerInfoClip.GetMember("upgrade_range_bar");

		if (towerInfoClip == null || upTowerID == Clip_TowerBuildButton.ID_NONE || upTowerID == Clip_TowerBuildButton.ID_Barricade)
		{
			damageUpgradeMember.GotoAndStop((int)damageDefaultValue);
			firerateUpgradeMember.GotoAndStop((int)firerateDefaultValue);
			rangeUpgradeMember.GotoAndStop((int)rangeDefaultValue);
			return;
		}
		
		CTowerTemplate towerForCheck = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(upTowerID);
		
		damageUpgradeMember.GotoAndStop((int)towerForCheck.GetAtkPower());
		firerateUpgradeMember.GotoAndStop((int)towerForCheck.GetFireRate());
		rangeUpgradeMember.GotoAndStop((int)towerForCheck.GetAttackRange());
	}

	/// <summary>
	/// Draws one stat pair on two bars whose frame numbers are the stat values. When the selected
	/// value is at least the reference, the base bar shows src and the second bar shows up in one
	/// colour. When it is lower, the base bar shows the smaller value and the second bar shows the
	/// larger one in another colour. Example: src 5, up 3 gives frames 3 and 5.
	/// </summary>
	void SetTowerInfoBar(string srcBar, float src, string upBar, float up)
	{
		GFx.Value srcMetor = towerInfoClip.GetMember(srcBar);
		GFx.Value upMetor = towerInfoClip.GetMember(upBar);
		
		// Receives the return value of the SetColor ActionScript call; it is never read.
		GFx.Value setColor = new GFx.Value();
		
		//0값이 있을 수 있으니 변경
		if (src <= 0)
		{
			src = 1;
		}
		
		if (up <= 0)
		{
			up = 1;
		}
		
		if (src <= up)
		{
			srcMetor.CallAS3("SetColor", ref setColor, new double[] { 0x99ffff });
			srcMetor.GotoAndStop((int)src);
			
			upMetor.CallAS3("SetColor", ref setColor, new double[] { 0xffcc00 });
			upMetor.GotoAndStop((int)up);
		}
		else
		{
			srcMetor.CallAS3("SetColor", ref setColor, new double[] { 0x99ffff });
			srcMetor.GotoAndStop((int)up);
			
			upMetor.CallAS3("SetColor", ref setColor, new double[] { 0xff0000 });
			upMetor.GotoAndStop((int)src);						
		}
		
		setColor = null;
	}

	/// <summary>
	/// A card value of -1 shows as "0"; any other value shows as a percentage, with cost written as
	/// a reduction. Example: power 10 and cost 5 give "10%" and "- 5%".
	/// </summary>
	void SetCardEffectValue(int towerID)
	{
		TowerInfoUIHelper uiHelper = GameAssetManagers.GetInstance.towerInfoUIHelper;
		
		int power = uiHelper.GetCardValue(TowerCardType.IncreasePower, towerID);
		int speed = uiHelper.GetCardValue(TowerCardType.IncreaseAttackSpeed, towerID);
		int cost = uiHelper.GetCardValue(TowerCardType.ReduceConstructionCost, towerID);
		
		string text = power == -1 ? "0" : string.Format("{0}%", power);
		
		towerInfoClip.GetMember("text_power").SetText(text);
		
		text = speed == -1 ? "0" : string.Format("{0}%", speed);
		
		towerInfoClip.GetMember("text_speed").SetText(text);
		
		text = cost == -1 ? "0" : string.Format("- {0}%", cost);
		
		towerInfoClip.GetMember("text_Cost").SetText(text);
	}

	/// <summary>
	/// Needs towerInfoClip to be set. The damage and power labels share one string ID, as do the
	/// fire rate and speed labels.
	/// </summary>
	void SetLocalString()
	{
		LocalizedStringData localdata = GameContext.GetInstance.localizedStringData;
		
		if (toweridforlocal != -1)
		{
			towerInfoClip.GetMember("info_text").SetMember("text", CTowerTemplate.GetTowerLocalName(toweridforlocal));
		}

        towerInfoClip.GetMember("damage_text").SetText(localdata.GetString(2416));
        towerInfoClip.GetMember("fire_rate_text").SetText(localdata.GetString(2417));
        towerInfoClip.GetMember("range_text").SetText(localdata.GetString(2418));

        towerInfoClip.GetMember("Power").SetText(localdata.GetString(2416));
        towerInfoClip.GetMember("Speed").SetText(localdata.GetString(2417));
        towerInfoClip.GetMember("Cost").SetText(localdata.GetString(2415));
	}

    /// <summary>
    /// Rewrites every label and, once a tower has been shown, its name.
    /// </summary>
    public void ResetLocalString()
    {
        SetLocalString();
    }

    void OnDestroy()
	{
		if (towerInfoClip != null)
		{
			towerInfoClip = null;
		}		
	}
}
