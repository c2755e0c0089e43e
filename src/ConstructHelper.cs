/*
 * Sits on a tower build button; pressing it shows the tower info window and places an attack-range
 * marker over the base tower under the first touch. Awake must run first, because it caches the
 * "AttackRange" root, its default marker and the button's TowerID. AttackRangeOn sizes the plain
 * circle, or the ring child for towers with a minimum range. AttackRangeUI is left pointing at
 * whichever marker was shown last, and EnableButton and AttackRangeOff act on that one.
 */
using UnityEngine;

public class ConstructHelper : MonoBehaviour
{
	/// <summary>
	/// Switched by AttackRangeOn between the "AttackRangeUI" and "AttackRangeUI2" children.
	/// </summary>
	public	Transform			AttackRangeUI = null;
	private	Transform			Root = null;
	private int 				TowerID = -1;
	private string 				towermodelname = string.Empty;

	/// <summary>
	/// A zero TowerID hides the marker and the window; any other ID shows the window, moves the
	/// marker to the touched base and turns it on.
	/// </summary>
	public void EnableButton()
    {
        GameContext context = GameContext.GetInstance;
        CStageBase stage = context.stage;
        if(stage)
        {
           
            if( TowerID != 0 )
            {
                GameAssetManagers.GetInstance.ingameUI.ShowTowerInfoWindow(TowerID, towermodelname);
                AttackRange(TowerID);

                // 기본 공격 범위 표시 disable.
                if (AttackRangeUI.gameObject.name == "AttackRangeUI2")
                {
                    // When the ring is current, the plain circle it replaced in AttackRangeUI is
                    // hidden explicitly.
                    Root.FindChild("AttackRangeUI").gameObject.active = false;
                }
                // 버튼에 해당하는 타워의 공격 범위 표시.
                AttackRangeUI.gameObject.active = true;
            }
            else
            {
                AttackRangeUI.gameObject.active = false;
                GameAssetManagers.GetInstance.ingameUI.DisableTowerInfoWinObj();
            }
        }
		
		
	}

	void Awake()
	{
		// A GameObject named "AttackRange" must exist; otherwise Find returns null and this line
		// throws.
		Root = GameObject.Find("AttackRange").transform;		
		AttackRangeUI = Root.FindChild("AttackRangeUI");
		Clip_TowerBuildButton buttonClip = GetComponent<Clip_TowerBuildButton>();
		TowerID = buttonClip.TowerID;
	}

	/// <summary>
	/// Places the marker at a given base index instead of the touch point, and does nothing for a
	/// negative index; the size comes from the TowerID field.
	/// </summary>
	public void AttackRange( int towerID , int towerbaseIndex)
	{
		CStageBase stage = GameContext.GetInstance.stage;
		if( stage )
		{
			
			 //터치한 위치의 기지타워Index를 얻지 못하였을 때에는 수행을 하지 않음.
			if(0<= towerbaseIndex)
			{
				CMapTemplate mapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
				CBASE__ baseTower = mapTemplate.BaseTower[towerbaseIndex];
				Vector3 AttackRangePos = baseTower._v3PositionCenter;  
				
				// Raised 0.2 units above the base centre.
				Root.position = new Vector3(AttackRangePos.x, AttackRangePos.y + 0.2f, AttackRangePos.z);
				
				AttackRangeOn(); 
			}

		}

	}

    private void AttackRange(int towerID)
	{
		
		CStageBase stage = GameContext.GetInstance.stage;
		if( stage )
		{
			// Needs an active touch, because Input.touches[0] throws when there is none.
			Vector3 touchPosition = Input.touches[0].position;
			
			int index = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerIndex(touchPosition);
			
			// 터치한 위치의 기지타워Index를 얻지 못하였을 때에는 수행을 하지 않음.
			if( index >= 0 )
			{
				CMapTemplate mapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();	
				CBASE__ baseTower = mapTemplate.BaseTower[index];
				Vector3 AttackRangePosUI = baseTower._v3PositionCenter;

                GameAssetManagers.GetInstance.ingameUI.towerRangeOn(false);

				Root.position = new Vector3(AttackRangePosUI.x, AttackRangePosUI.y + 0.2f, AttackRangePosUI.z);
                
				AttackRangeOn();
			}
		}
	}

	public void AttackRangeOff()
    {
        if (AttackRangeUI != null)
        {
            AttackRangeUI.gameObject.active = false;
        }
    }

	/// <summary>
	/// Does nothing without a template for TowerID. Root must already be in place, because the
	/// ring's vertices are built at its position.
	/// </summary>
	public void AttackRangeOn()
	{
        CTowerTemplate towerT = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(TowerID);

        if (towerT == null)
        {
            return;
        }

        // 사거리 값 가지고오기.
        float towerMinRange = towerT.m_AttackMinRange;
        float towerMaxRange = towerT.m_AttackMaxRange;

        if (AttackRangeUI != null)
        {
            // 최대-최소 사거리가 있는 타워이면.
            if (towerMinRange > 0)
            {
                AttackRangeUI = Root.FindChild("AttackRangeUI2");

                AttackRangeMinValue redAttackRangeUI = AttackRangeUI.GetComponent<AttackRangeMinValue>();

                if (redAttackRangeUI != null)
                {
                    // 최대 최소 사거리 셋팅.
                    redAttackRangeUI.ResetVertex(); // 정점좌표 초기화.
                    // Ring radii are four times the template ranges: min 1.5 and max 5 give 6 and
                    // 20.
                    redAttackRangeUI.maxRadius = towerMaxRange * 4.0f;
                    redAttackRangeUI.minRadius = towerMinRange * 4.0f;
                    redAttackRangeUI.SetVertex(Root.position);
                }
            }
            else
            {
                AttackRangeUI = Root.FindChild("AttackRangeUI");

                // The circle is scaled by the diameter on every axis, so a max range of 5 gives a
                // scale of 10.
                AttackRangeUI.transform.localScale = new Vector3(towerMaxRange * 2.0f, towerMaxRange*2.0f , towerMaxRange * 2.0f);
            }

            AttackRangeUI.gameObject.active = true;
            AttackRangeUI.transform.rotation = Quaternion.identity;            
        }
    }
}
