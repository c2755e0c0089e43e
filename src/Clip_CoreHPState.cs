/*
 * Drives the core health readout on the in-game HUD. Every half second it reads core HP and shield
 * from CorePool, turns them into a whole-number percentage, and pushes it to a Flash clip and its
 * text field. Init must run first to supply both clips and capture the stage; until then nothing
 * is pushed. In endless mode the text shows raw HP instead of a percentage.
 */
using UnityEngine;

public class Clip_CoreHPState : MonoBehaviour
{
	private const float SHIELD_DENOMINATOR = 0.002f;
	private CStageBase stage;
	private float LastCoreEnergy;
	private int corehpper = 100;
	private string hpPercentage = string.Empty;
	private Scaleform.GFx.Value coreStateClip;
	private Scaleform.GFx.Value coreHpTextClip;
	private Scaleform.GFx.Value retValue;

	
	private float hpUpdateCycle;

		public void Init(Scaleform.GFx.Value clip, Scaleform.GFx.Value textClip, bool visible)
		{
			coreStateClip = clip;
			coreHpTextClip = textClip;
			retValue = new Scaleform.GFx.Value();
			stage = GameContext.GetInstance.stage;	

		}

	public void Update()
	{
		// No HUD refresh happens while the stage result movie exists, so the readout freezes on
		// its last value.
		if(SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT) != null)
		{
			return;
		}

		int totalshield = 0;

			hpUpdateCycle += Time.deltaTime;

			// Throttles the refresh: frame time accumulates, the block runs once the total passes
			// 0.5 seconds, and the total resets at the end.
			if(hpUpdateCycle > 0.5f)
			{

				if(stage != null)
				{
					if(!GameContext.GetInstance.isEndlessMode)
					{
						float coreTotalHp = CorePool.GetInstance.GetMainCoreListCurrentTotalHP();
						
						// The percentage is recomputed when HP changed while near full (98 or
						// more), or otherwise when it moved by more than 0.8. For example, a max
						// of 1000 and HP of 950 give a ratio of 0.95, which becomes 95.
						if(coreTotalHp != LastCoreEnergy && corehpper >= 98)
						{
							float ratio = coreTotalHp / CorePool.GetInstance.MainCorestoalMaxHP;
							corehpper = (int)(ratio * 100);
							LastCoreEnergy = coreTotalHp;
						}
						else if(Mathf.Abs(coreTotalHp - LastCoreEnergy) > 0.8f)
						{
							float ratio = coreTotalHp / CorePool.GetInstance.MainCorestoalMaxHP;
							corehpper = (int)(ratio * 100);
							LastCoreEnergy = coreTotalHp;
						}

						float shield = CorePool.GetInstance.GetCoreCurrentShield();
						float shieldMaxHp = CorePool.GetInstance.GetCoreMaxShield ();
						float percent = 0;

						if(shieldMaxHp > 0)
						{
							// Shield is added on top of the HP percentage, scaled only by the
							// constant. For example, shield 50 gives 50 * 0.002 * 100 = 10, so 95
							// HP shows as 105%.
							percent = shield * SHIELD_DENOMINATOR * 100;
						}

						totalshield = corehpper + (int)percent;

						if(totalshield < 0)
							totalshield = 0;

						hpPercentage = totalshield.ToString() + '%';
					}
					else
					{ //ENDLESS

						corehpper = (int)(CorePool.GetInstance.GetMainCoreHPPercentage() * 100);
						hpPercentage = ((int)CorePool.GetInstance.GetMainCoreListCurrentTotalHP()).ToString();
						totalshield = corehpper;
					}
				}
				
				if(coreStateClip != null)
				{
					// If stage is null, totalshield is still 0 here and the text keeps its
					// previous value.
					coreStateClip.CallAS3("SetHPState",ref retValue, new double[]{totalshield});

					coreHpTextClip.SetText(hpPercentage);
				}

				hpUpdateCycle = 0f;
			}
	}

	public void RenewalResource()
	{
		if(SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT) != null)
		{
			return;
		}

		if(coreStateClip != null)
		{
			coreStateClip.CallAS3("SetResource", ref retValue, 
			                      new double[]{GameContext.GetInstance.gameData.Money});
		}
	}

	public void EnableInput(bool enable)
	{
		if(coreStateClip != null)
		{
			coreStateClip.CallAS3("SetInputEnable",ref retValue, new bool[]{enable});
		}
	}

	void OnDestroy()
	{
		if(coreStateClip != null)
		{
			coreStateClip = null;
		}
		
		if(coreHpTextClip != null)
		{
			coreHpTextClip = null;
		}
		
		if(retValue != null)
		{
			retValue = null;
		}
	}
}
