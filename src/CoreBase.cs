/*
 * Models a defended core in one of three kinds (main, sub or portal), chosen in InitCore, which
 * also attaches the per-kind damage and destruction handlers to private events. Damage arrives
 * through ApplyDamage and is taken from the shield first, then from HP; when HP reaches zero the
 * destroyed event fires. A destroyed main core is hidden and the game waits; after a delay a popup
 * offers resurrection for 10 crystals, where accepting restores the core and blasts nearby units,
 * and cancelling ends the mission with a fail result. Update runs the main core's sound, ether
 * timers and half-HP effect, and the portal core's ether timers. Call InitCore before sending
 * damage, because until then no handler is attached and ApplyDamage returns 0.
 */
using UnityEngine;
using System.Collections;

public class CoreBase : MonoBehaviour, IDamageReceiver
{
    public delegate void OnCoreDestroyedDelegate(int coreID);

    /// <summary>
    /// Handlers return the damage they applied, which ApplyDamage passes back to the caller.
    /// </summary>
    private delegate float OnCoreAttackedDelegate(DamageProperty dp);
    private delegate void VOID_FUNCTION();

    [HideInInspector]
    public ETHER_TYPE EtherMode;
    public bool CoreActive;
    public bool EtherStandby = false;
    /// <summary>
    /// Seconds spent so far in the current EtherMode; UpdateEtherUsage adds to it each frame, and a
    /// heal or beam resets it to zero.
    /// </summary>
    public float CoreEtherElapseTime = 0.0f;
    public GameObject brokenModel;

    private float m_Shield;
    private float m_MaxShield;
    public CoreEther m_CoreEther;

    public bool m_EtherStandby = false;
    public GameObject boomEffect;
    private bool isAddedCore = false;
    private GameObject CoreHealFX = null;

    /// <summary>
    /// Static, so it is shared by every core; RecoveryCoreHP sets it when a stage is running.
    /// </summary>
    public static bool useRecoverCoreHP = false;

    protected CORETYPE m_CoreType;
    /// <summary>
    /// Packs the core type into the top byte and the caller's ID into the low 24 bits; see
    /// InitCore.
    /// </summary>
    protected int m_CoreID;
    protected float m_CoreHp;
    protected float m_MaxCoreHp;

    private GameObject CoreFXHalf = null;
    public EffectSoundPlayer effectSoundPlayer;

    public Rotation HeadRotation;
    public float HeadRotNormalSpeed = 0.0f;
    public float HeadRotHealingSpeed = 0.0f;

    private GameObject brokenModelInstance;
    
    private BattleFieldMain _bm;
    
    private event OnCoreAttackedDelegate OnCoreAttacked;
    public event OnCoreDestroyedDelegate OnCoreDestroyed;

    public Vector3 AttackHitPoint = new Vector3();
    /// <summary>
    /// Guards the shield and HP subtraction in OnSubCoreAttacked.
    /// </summary>
    protected System.Object _lock = new System.Object();

    public int id
    {
        get { return m_CoreID; }
    }

    public float hp
    {
        get { return m_CoreHp; }
        set { m_CoreHp = value; }
    }

    public float Shield
    {
        get { return m_Shield; }
        set { m_Shield = value; }
    }

    public float MaxShield
    {
        get { return m_MaxShield; }
    }

    public float MaxHP
    {
        get { return m_MaxCoreHp; }
    }

    public CORETYPE type
    {
        get { return m_CoreType; }
    }

    /// <summary>
    /// Handlers are attached with +=, so calling this twice on one object would attach them twice.
    /// The shield, HP and maxima are set from the arguments only after the switch. Example ID: a
    /// SUB_CORE (2) with coreID 5 becomes 0x02000005, and any bits of coreID above 24 are dropped.
    /// </summary>
    public void InitCore(CORETYPE coreType, float coreHP, float coreShield, int coreID, bool isAdded = false)
    {
        m_CoreType = coreType;
        effectSoundPlayer = GetComponentInChildren<EffectSoundPlayer>();

        CCoreHPBarEmitter hpBarEmitter = CCoreHPBarEmitter.CoreHpBarEmitter;

        switch (m_CoreType)
        {
            case CORETYPE.MAIN_CORE:
                OnCoreAttacked += OnMainCoreAttacked;
                OnCoreDestroyed += HandleMainCoreDestroyed;

                // Only the main core reads its head rotation speeds, taken from the Rotation
                // component under the object's root.
                HeadRotation = transform.root.GetComponentInChildren<Rotation>();            
            
                HeadRotNormalSpeed = HeadRotation.RotSpeed;
                HeadRotHealingSpeed = HeadRotation.RotSpeedToChange;

                if (effectSoundPlayer == null)
                {
                    Debug.Log("Corebase : no player");
                }
                else
                {
                    effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_IDLE, false);
                }

                // Main and portal cores turn off their BoxCollider here; sub cores keep theirs.
                transform.GetComponent<BoxCollider>().enabled = false;
                break;
            
            case CORETYPE.SUB_CORE:
                OnCoreAttacked += OnSubCoreAttacked;
                OnCoreDestroyed += HandleSubCoreDestroyed;

                // Sub cores get an HP bar at once; the bar is placed 2.4 units above the core at
                // scale 1.5.
                hpBarEmitter.AddHPBar(this, new Vector3(0.0f, 2.4f, 0.0f), 1.5f);
                isAddedCore = isAdded;
                break;
            
            case CORETYPE.PORTAL_CORE:
                if (effectSoundPlayer == null)
                {
                    Debug.Log("Corebase : no player");
                }
                else
                {
                    effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.GATE_CHANGE, false);
                }

                transform.GetComponent<BoxCollider>().enabled = false;
                
                DestructableAniPlayer portalBarrier = DestructableAniPlayer.Create(gameObject);
                if (portalBarrier)
                {
                    // The portal barrier is driven by the root's Animation: "05_rotate" is passed
                    // on its own and the other three clips as an array.
                    portalBarrier.Initialize(transform.root.GetComponentInChildren<Animation>(), "05_rotate", new string[] {"02_down", "03_stand", "04_energy"});
                }
                break;
        }

        m_MaxShield = m_Shield = coreShield;
        m_MaxCoreHp = m_CoreHp = coreHP;
        m_CoreID = ((int)coreType << 24) | (0xFFFFFF & coreID);

        // Ether tuning is read fresh from the CSV for each core; the column order must match the
        // CoreEther constructor.
        CSVLoader coreEtherVal = new CSVLoader(FileConstants.CoreEtherDataPath, null);
        m_CoreEther = new CoreEther(coreEtherVal);
    }

    /// <summary>
    /// Returns 0 without touching HP if InitCore has not attached a handler, as with a portal core,
    /// which attaches none.
    /// </summary>
    public float ApplyDamage(DamageProperty dp)
    {
        if (OnCoreAttacked != null)
        {
            return OnCoreAttacked(dp);
        }

        return 0.0f;
    }

    /// <summary>
    /// Applies damage through the sub-core path first, so shield and HP rules are shared, then
    /// flashes the HUD HP bar. When GenieSummoned is set, it also logs the hit and destroys the
    /// attacker.
    /// </summary>
    private float OnMainCoreAttacked(DamageProperty dp)
    {
        float value = OnSubCoreAttacked(dp);

        UI_Scene_BattleField battleField = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
        battleField.RunHitEff_HPBar();

        if (GameContext.GetInstance.GenieSummoned)
        {
            string logText = "Core Attacked: Wave: " + dp.BirthDay + " , " + dp.AttackerShield + " / " + dp.AttackerHP;

            switch (Application.platform)
            {
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsPlayer:
                {
                    // On Windows the log is appended to a file named with the current date, in the
                    // process's working directory.
                    using (System.IO.FileStream filestream = System.IO.File.Open("CoreDMG" +
                        System.DateTime.Now.ToString("yyyyMMdd") + ".log", System.IO.FileMode.Append, System.IO.FileAccess.Write))
                    using (System.IO.TextWriter log = new System.IO.StreamWriter(filestream))
                    {
                        log.WriteLine(logText);
                    }
                }
                    break;
                
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                    TCPLogger.Log(logText);

                    if (GameContext.GetInstance.DamageLogMode)
                    {
                        GameContext.GetInstance.AddDamageLog(dp.BirthDay, dp.AttackerHP, dp.AttackerShield);
                    }
                    break;
            }

            // The attacker is looked up by ID and may already be gone, so it is only destroyed if
            // found.
            UnitBase attacker = UnitPool.GetInstance[dp.AttackerID];
            if (attacker)
            {
                attacker.DestroyUnit();
            }
        }

        return value;
    }

    /// <summary>
    /// The shield absorbs whole hits while it is zero or above, even when a hit is larger than what
    /// remains, and nothing carries over to HP. Example: shield 5 and damage 8 leave shield -3 and
    /// HP unchanged; the next hit of 8 comes off HP. Mathf.Min caps HP at the maximum if the damage
    /// is negative.
    /// </summary>
    private float OnSubCoreAttacked(DamageProperty dp) 
    {
        lock (_lock)
        {
            if (m_Shield < 0)
            {
                m_CoreHp = Mathf.Min(m_CoreHp - dp.Damage, m_MaxCoreHp);
            }
            else
            {
                m_Shield -= dp.Damage;
            }
        }

        // Checked outside the lock and on every hit, so each hit that leaves HP at zero or below
        // fires the destroyed event again.
        if (m_CoreHp <= 0 && OnCoreDestroyed != null)
        {
            OnCoreDestroyed(m_CoreID);
        }
        
        return dp.Damage;
    }

    /// <summary>
    /// Closes any open crystal shop base plate first, then reuses the buy popup if one exists.
    /// Cancel ends the mission through DestroyCore and OK tries ResurrectCore.
    /// </summary>
    private void CreatePopupForCoreResurrection()
    {
        CrystalShopBasePlate crystalShopBasePlate = FindObjectOfType(typeof(CrystalShopBasePlate)) as CrystalShopBasePlate;
        if (crystalShopBasePlate)
        {
            Destroy(crystalShopBasePlate.gameObject);
        }

        UI_Scene_BasicBuyPopup popup = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_BASIC_BUYPOPUP) as UI_Scene_BasicBuyPopup;
        if (popup == null)
        {
            popup = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_BASIC_BUYPOPUP) as UI_Scene_BasicBuyPopup;
        }
      
        popup.SetPopupContents(10, 3053);

        popup.OnClickCancel += DestroyCore;
        popup.OnClickON += ResurrectCore;
    }

    /// <summary>
    /// Waits the given seconds, then runs the callback; a null callback ends the coroutine without
    /// doing anything.
    /// </summary>
    private IEnumerator OpenCheckButton(VOID_FUNCTION func, float time)
    {
        yield return new WaitForSeconds(time);

        if (func != null)
        {
            func();
        }

        yield return null;
    }

    /// <summary>
    /// Waits 0.3 s so the additively loaded shop scene can create its UI. If the shop is not found,
    /// no exit callback is set.
    /// </summary>
    private IEnumerator OpenCrystalShop()
    {
        yield return new WaitForSeconds(0.3f);

        UI_Scene_CrystalShop shop = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CRYSTAL_SHOP) as UI_Scene_CrystalShop;
        if (shop != null)
        {
            shop.bAdvanceWhenGamePaused = true;

            // When the shop closes, it is removed after a short delay and the resurrection popup
            // is shown again, so the player returns to the choice.
            shop.RegisterExitCallback = () =>
            {
                CoroutineHandler.Start_Coroutine(OpenCheckButton(() =>
                {
                    SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_CRYSTAL_SHOP);
                    CreatePopupForCoreResurrection();
                }, 0.3f));

            };
        }

        yield return null;
    }

    /// <summary>
    /// Shown when the player lacks crystals. OK opens the crystal shop and Cancel goes back to the
    /// resurrection popup after 0.3 s.
    /// </summary>
    private void SetCrystalShopIndicationPopup()
    {
        LocalizedStringData stringData = GameContext.GetInstance.localizedStringData;

        UI_Scene_BasicBuyPopup popup = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_BASIC_BUYPOPUP) as UI_Scene_BasicBuyPopup;
        if (popup == null)
        {
            popup = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_BASIC_BUYPOPUP) as UI_Scene_BasicBuyPopup;
        }

        popup.SetPopupContents(10, stringData.GetString(1026) + "\n" + stringData.GetString(1029)); 

        popup.OnClickON += () =>
        {
            Application.LoadLevelAdditive("CrystalShop_SF");
            CoroutineHandler.Start_Coroutine(OpenCrystalShop());
        };

        popup.OnClickCancel += () =>
        {
            CoroutineHandler.Start_Coroutine(OpenCheckButton(CreatePopupForCoreResurrection, 0.3f));
        };
    } 

    /// <summary>
    /// With fewer than 10 crystals nothing changes and the shop prompt is shown instead. Otherwise
    /// 10 crystals are charged and the pauses set by HandleMainCoreDestroyed are undone. Both calls
    /// pass the opposite flag to the one used there.
    /// </summary>
    private void ResurrectCore()
    {
        if (GameContext.GetInstance.gameData.GetUserCrystal < 10)
        {
            CoroutineHandler.Start_Coroutine(OpenCheckButton(SetCrystalShopIndicationPopup, 0.2f));
            return;
        }

        GameContext.GetInstance.gameData.GMS_AddData(117, 20001, GameContext.GetInstance.gameData.GetUserCrystal, -10);
        GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.CORE_RESURRECTION, -10);

        TowerPool.GetInstance.BroadcastToWaitForCoreResurrection(false);
        
        GameContext.GetInstance.gameData.ResumeGameTime();
        UnitPool.GetInstance.NotifyWaitForCoreResurrectionToAllUnits(true);
        RendererSwitch(true);
        Instantiate(Resources.Load("EnviFX/core_Fx_heal"), transform.position, Quaternion.identity); // 코어 회복 fx
        
        // HP returns to the maximum but the shield is left as it was, so a shield below zero still
        // passes later damage straight to HP.
        m_CoreHp = m_MaxCoreHp;

        CNormalStage stg = GameContext.GetInstance.stage as CNormalStage;
        if (stg)
            stg.isStageOver = false;
        
        // A revived core gets a time stop and a tower boost, then clears the units around it.
        CoreTimedEther.CreateTimedEther(ETHER_TYPE.TIME_STOP);
        CoreTimedEther.CreateTimedEther(ETHER_TYPE.BOOST_TOWER);

        SelfExplosiveAttackToEnemiesAroundCore();

        // These objects were spawned by HandleMainCoreDestroyed; they are destroyed and nulled so
        // a later destruction can spawn new ones.
        Destroy(brokenModelInstance);
        brokenModelInstance = null;

        Destroy(boomEffect);
        boomEffect = null;

        UI_Scene_BattleField battleField = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
        GameAssetManagers.GetInstance.ingameUI.enableInput = true;
        battleField.SetInputEnable(true);
    }

    /// <summary>
    /// Ends the mission. Only a main core reaches this, through the resurrection popup.
    /// </summary>
    private void DestroyCore()
    {
        TowerPool.GetInstance.BroadcastToWaitForCoreResurrection(false);

        // Clears bit 24 to turn the packed ID back into the stage's goal ID. Example: main core
        // (type 1) with ID 3 is 0x01000003, and the mask gives 3.
        CorePool.GetInstance.RemoveGoalList(~0x1000000 & m_CoreID);
        GameContext.GetInstance.gameData.CurrentAStarFactor++;

        GameContext gameCtx = GameContext.GetInstance;
        gameCtx.gameData.DeleteCheckpoint();
        gameCtx.gameData.GetNewTowerList().Clear();
        gameCtx.gameData.GetNewUnitList().Clear();
        gameCtx.EndEvent("Mission Failed");
        gameCtx.gameData.Save();
        gameCtx.gameData.SaveSystemData();
        
        GameAssetManagers.GetInstance.unitSpawnManager.ReleaseUnitSpawnManager();

        FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_GAME_OVER);
		FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_COUNT_TOWER);

        effectSoundPlayer.waitDestroy();
        // Keeps HP below zero after game over.
        m_CoreHp = -0.1f;

        UnitPool.GetInstance.NotifyGameOverAllUnits();
        GameContext.GetInstance.gameData.ResumeGameTime();
        
        // The result screen opens half a second later, with the failure outcome
        // (UI_Scene_StageResult.Fail).
        StartCoroutine(ShowUpStageResult());
    }

    /// <summary>
    /// Waits 0.5 s, then creates the stage result UI; if it cannot be created, no result is set.
    /// </summary>
    private IEnumerator ShowUpStageResult()
    {
        yield return new WaitForSeconds(0.5f);

        UI_Scene_StageResult stageResult = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_STAGERESULT) as UI_Scene_StageResult;
        if (stageResult != null)
        {
            stageResult.SetResult(UI_Scene_StageResult.Fail);
        }
    }

    /// <summary>
    /// Does nothing when no stage is running. Otherwise it plays the destruction effects, replaces
    /// the visible model with brokenModel, and makes units and towers wait while the player
    /// decides.
    /// </summary>
    private void HandleMainCoreDestroyed(int coreID)
    {
        CStageBase stg = GameContext.GetInstance.stage;
        if (stg != null)
        {
            // 기기 진동
            if(GameContext.GetInstance._input.vibEnable)
                Handheld.Vibrate();
            boomEffect = Instantiate(Resources.Load("EnviFX/fx_pr40_02_Boom"), transform.position, Quaternion.identity) as GameObject; // 큰 폭파 fx
            effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_DESTROY, false);
            
            brokenModelInstance = Instantiate(brokenModel, transform.position, Quaternion.identity) as GameObject;

            RendererSwitch(false);

            // Raises HP above zero, so the destroyed event only fires again if more damage brings
            // it back to zero or below.
            m_CoreHp = 1.0f;
            
            UnitPool.GetInstance.NotifyWaitForCoreResurrectionToAllUnits(false);
            TowerPool.GetInstance.BroadcastToWaitForCoreResurrection(true);
            
            // The popup opens after 2 s so the explosion can be seen first.
            StartCoroutine(ShowPopup(2.0f));
        }
        return;
    }

    public IEnumerator ShowPopup(float time)
    {
        yield return new WaitForSeconds(time);

        CreatePopupForCoreResurrection();
    }

    /// <summary>
    /// Turns every child renderer on or off; colliders and scripts stay active.
    /// </summary>
    private void RendererSwitch(bool value)
    {
        Renderer[] renderer = GetComponentsInChildren<Renderer>();

        for (int i = 0; i < renderer.Length; ++i)
        {
            renderer[i].enabled = value;
        }
    }

    /// <summary>
    /// A sub core is removed for good: effect, sound, then the GameObject is destroyed, which runs
    /// OnDestroy.
    /// </summary>
    private void HandleSubCoreDestroyed(int coreID)
    {
        Instantiate(Resources.Load("EnviFX/fx_pr40_sub_02_Boom"), transform.position,
            Quaternion.identity);

        if (CoreFXHalf != null)
        {
            Destroy(CoreFXHalf);
        }
        effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_DESTROY, false);
        effectSoundPlayer.waitDestroy();
        Destroy(gameObject);
    }

    private void HandlePortalCoreDestroyed(int coreID)
    {
    }

    /// <summary>
    /// Unlocks achievement 20 on every call. Non-portal cores heal by a fraction of max HP, and
    /// only while below max; the result is clamped. Example: max 100, heal percent 0.3, HP 80 gives
    /// 110, clamped to 100. Portal cores gain a flat 4 with no cap.
    /// </summary>
    public void RecoveryCoreHP()
    {
        GameContext.GetInstance.gameData.UnlockAchievement(20);
        if (m_CoreType != CORETYPE.PORTAL_CORE)
        {
            m_EtherStandby = true;
            effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_HEAL, false);
            if (m_CoreHp < m_MaxCoreHp)
            {
                m_CoreHp += m_MaxCoreHp * m_CoreEther.m_HealPercent;
                if (m_CoreHp > m_MaxCoreHp)
                {
                    m_CoreHp = m_MaxCoreHp;
                }
            }
        }
        else
        {
            m_EtherStandby = true;
            effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_HEAL, false);
            m_CoreHp += 4.0f;
        }

        // Resetting the timer and mode here stops UpdateEtherUsage from healing again on the next
        // frame.
        CStageBase stg = GameContext.GetInstance.stage;
        if (stg != null)
        {
            useRecoverCoreHP = true;
            CoreEtherElapseTime = 0.0f;
            EtherMode = ETHER_TYPE.NONE;
        }
    }

    /// <summary>
    /// Hits only colliders on the "UnitNavi" layer within the CSV explosion radius. Each unit found
    /// through a hit collider's root has its energy zeroed, then it is destroyed.
    /// </summary>
    private void SelfExplosiveAttackToEnemiesAroundCore()
    {
        UnitBase oter = null;
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, m_CoreEther.m_ExplosionRadius, 1 << LayerMask.NameToLayer("UnitNavi"));
        Instantiate(Resources.Load("EnviFX/core_Fx_explosion"), transform.position, Quaternion.identity); // 코어 폭파 연출
        effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_DESTROY, false);
        foreach (Collider hits in hitColliders)
        {
            oter = hits.transform.root.GetComponentInChildren<UnitBase>();
            oter.m_UnitEnegy = 0;
            oter.DestroyUnit();
        }
    }

    /// <summary>
    /// Fires an ether projectile that starts m_BulletHeight above AttackHitPoint and heads to that
    /// point with the CSV damage, radius and speed. It then deselects the HUD laser button and
    /// resets the ether mode.
    /// </summary>
    public void EtherAttack()
    {
        Instantiate(Resources.Load("EnviFX/core_Fx_attack"),transform.position, Quaternion.identity); // 코어 공격
        effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_ATTACK, false);

        // AttackHitPoint는 에테르 사용시 코어와 충돌한 객체의 충돌지점이며, 타워를 폭발시키는지 위치로 활용한다.
        // 따라서 타워를 폭파시킬 이펙트 객체 생성시에 이 값을 매개변수로 사용한다.
        Vector3 bulletStartPos = new Vector3(AttackHitPoint.x, AttackHitPoint.y + m_CoreEther.m_BulletHeight, AttackHitPoint.z);
        GameObject ObjEther = (GameObject)Instantiate(Resources.Load("BulletEther"), bulletStartPos, Quaternion.identity); // 코어 공격 에테르 발사체
        ObjEther.GetComponent<BulletEtherAttack>()
            .SetProperty(AttackHitPoint, m_CoreEther.m_BossDamagePercent, m_CoreEther.m_ExplosionRadius, m_CoreEther.m_BulletSpeed);

        if (GameContext.GetInstance.stage != null)
        {

            if (!GameContext.GetInstance.isEndlessMode)
            {
                UI_Scene_BattleField battleField = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;

                           battleField.SetCoreLaserBtnSelect( false);
            }

            else
            {
                UI_Scene_BattleField battleField = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
                              battleField.SetCoreLaserBtnSelect(false);
            }
        }

        CoreEtherElapseTime = 0.0f;
        EtherMode = ETHER_TYPE.NONE;
    }

    /// <summary>
    /// Only the main core keeps the heal effect so PutOutHealFx can end it later; other core types
    /// ignore it.
    /// </summary>
    public void SetHealFx(GameObject _Healfx)
    {
        if (m_CoreType == CORETYPE.MAIN_CORE)
        {
            CoreHealFX = _Healfx;
        }
    }

    public void PutOutHealFx()
    {
        if (m_CoreType == CORETYPE.MAIN_CORE && CoreHealFX != null)
        {
            // The stored effect is expected to carry a CommonFX component.
            CoreHealFX.GetComponent<CommonFX>().PutOutEffect();
        }
    }

    public void PlayCoreAni(string clipName)
    {
    }

    public void StopCoreAni()
    {
    }

    /// <summary>
    /// Same as the bar added in InitCore for sub cores, but 2.3 units high instead of 2.4.
    /// </summary>
    public void AddHpCoreBar()
    {
        CCoreHPBarEmitter coreHPBarEmit = CCoreHPBarEmitter.CoreHpBarEmitter;
        coreHPBarEmit.AddHPBar(this, new Vector3(0.0f, 2.3f, 0.0f), 1.5f);
    }

    /// <summary>
    /// Stops the core sound while the stage is cleared, over or paused, and restarts the idle sound
    /// when it ends. It also runs ether timers and swaps the half-HP effect on or off.
    /// </summary>
    private void UpdateMainCore()
    {
        CStageBase stg = GameContext.GetInstance.stage;
        if (stg == null)
        {
            return;
        }

        if (stg.IsStageClear() || stg.IsStageOver() || stg.IsPause())
        {
            effectSoundPlayer.Stop();
            return;
        }

        if (!effectSoundPlayer.isPlaying())
        {
            effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_IDLE, false);
        }

        UpdateEtherUsage();

        // Example: with max HP 100, the effect is created once HP is 50 or less, created only
        // once, and removed when HP rises above 50.
        if (hp <= (MaxHP / 2))
        {
            if (CoreFXHalf == null)
            {
                CoreFXHalf = Instantiate(Resources.Load("EnviFX/fx_pr40_01_Boom"), transform.position, Quaternion.identity) as GameObject;
            }
        }
        else if (CoreFXHalf != null)
        {
            Destroy(CoreFXHalf);
            CoreFXHalf = null;
        }
    }

    /// <summary>
    /// HEAL and CORE_BEAM add frame time until their CSV standby time is reached, then fire; each
    /// firing resets the mode to NONE. Example: a heal standby of 3 s fires after about 180 frames
    /// at 60 fps. Other modes do nothing here.
    /// </summary>
    private void UpdateEtherUsage()
    {
        switch (EtherMode)
        {
            case ETHER_TYPE.HEAL:
                CoreEtherElapseTime += Time.deltaTime;
                if (CoreEtherElapseTime >= m_CoreEther.m_HealStandbyTime)
                {
                    RecoveryCoreHP();
                    SetHealFx(Instantiate(Resources.Load("EnviFX/core_Fx_heal"), transform.position,
                        Quaternion.identity) as GameObject); // 코어 회복 fx
                }
                break;

            case ETHER_TYPE.CORE_BEAM:
                CoreEtherElapseTime += Time.deltaTime;
                if (CoreEtherElapseTime >= m_CoreEther.m_AttackStandbyTime)
                {
                    EtherAttack();
                }
                break;

            case ETHER_TYPE.BOOST_TOWER:
                break;
        }
    }

    /// <summary>
    /// Unlike the main core, the sound stops on stage clear but ether timing keeps running.
    /// </summary>
    private void UpdatePortalCore()
    {
        CStageBase stg = GameContext.GetInstance.stage;
        if (stg == null)
        {
            return;
        }

        if (stg.IsStageClear())
        {
            effectSoundPlayer.Stop();
        }

        UpdateEtherUsage();
    }

    /// <summary>
    /// Sub cores have no per-frame logic; before InitCore the type matches neither branch.
    /// </summary>
    private void Update()
    {
        if (m_CoreType == CORETYPE.MAIN_CORE)
        {
            UpdateMainCore();
        }
        else if (m_CoreType == CORETYPE.PORTAL_CORE)
        {
            UpdatePortalCore();
        }
    }

    private void Awake()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        if (renderers != null && renderers.Length > 0)
        {
            foreach (Renderer r in renderers)
            {
                // Every child renderer's light-probe use follows one global switch.
                r.useLightProbes = ComponentSwitch.turnLightProbeOnForLG;
            }
        }
    }

    /// <summary>
    /// Reacts only to UnitRange colliders. A main core becomes a target for any unit, and a sub
    /// core only for walking units. A portal core takes units on board, with its HP counting how
    /// many may pass.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        UnitRange ur = other.GetComponent<UnitRange>();
        if (ur != null)
        {
            switch (m_CoreType)
            {
                case CORETYPE.MAIN_CORE:

                    UnitBase unit = ur.transform.root.GetComponentInChildren<UnitBase>();
                    unit.AddTargetCore(m_CoreID);
                    break;

                case CORETYPE.SUB_CORE:

                    UnitWalking walkingUnit = ur.transform.root.GetComponentInChildren<UnitWalking>();
                    if (walkingUnit != null)
                    {
                        walkingUnit.AddTargetCore(m_CoreID);
                    }
                    break;

                case CORETYPE.PORTAL_CORE:

                    UnitBase punit = ur.transform.root.GetComponentInChildren<UnitBase>();
                    punit.GetOnBoard();
                    effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.GATE_PASS, false);
                    m_CoreHp--;
                    // Epsilon instead of zero means a leftover fraction below epsilon also counts
                    // as empty. Example: HP 3 lets the third unit bring it to 0.
                    if (m_CoreHp < float.Epsilon)
                    {
                        HandlePortalCoreDestroyed(m_CoreID);
                    }

                    break;
            }
        }
        else
        {
            Debug.Log("Fuck!");
        }
    }

    /// <summary>
    /// Only cores added during play give their tower base back: the base's first triangle is
    /// re-enabled and the core's entry is removed. Index -1 means the map has no base recorded for
    /// this core.
    /// </summary>
    void OnDestroy()
    {
        if (isAddedCore)
        {
            int baseIdx = GameAssetManagers.GetInstance.ingameMapManager.GetSubcoreBaseIndex(this.id);

            if (baseIdx != -1)
            {
                CMapTemplate map = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
                CBASE__ towerBase = map.BaseTower[baseIdx];
                GameAssetManagers.GetInstance.ingameMapManager.ToggleBase(towerBase._listIdxTris[0], true);
                GameAssetManagers.GetInstance.ingameMapManager.RemoveSubCoreTowerBaseIndex(this.id);
            }
        }
    }    

    public void CoreHandWrittenAnimationProcessOTL(float scaleValue)
    {
        if (isAddedCore == true)
        {
            // Maps scaleValue, clamped to 0..1, onto a scale from 0.6 to 1; example: 0.5 gives
            // 0.8. It applies only to cores added during play.
            float scaleFactor = Mathf.Lerp(0.6f, 1f, Mathf.Clamp01(scaleValue));
            transform.root.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
        }
    }

    /// <summary>
    /// Ether tuning values read from a CSV row.
    /// </summary>
    public class CoreEther
    {
        public float m_HealStandbyTime;
        public float m_HealPercent;
        public float m_AttackStandbyTime;
        public float m_BossDamagePercent;
        public float m_ExplosionRadius;
        public float m_BulletHeight;
        public float m_BulletSpeed;

        /// <summary>
        /// Reads seven floats in fixed order, so the CSV columns must follow this order.
        /// </summary>
        public CoreEther(CSVLoader dataLoder)
        {
            m_HealStandbyTime = dataLoder.GetFloat();
            m_HealPercent = dataLoder.GetFloat();
            m_AttackStandbyTime = dataLoder.GetFloat();
            m_BossDamagePercent = dataLoder.GetFloat();
            m_ExplosionRadius = dataLoder.GetFloat();
            m_BulletHeight = dataLoder.GetFloat();
            m_BulletSpeed = dataLoder.GetFloat();
        }

        /// <summary>
        /// Leaves every value at zero.
        /// </summary>
        public CoreEther()
        {
        }
    }

    /// <summary>
    /// These values become the top byte of the core ID. MAIN_CORE = 1 matches the 0x1000000 mask in
    /// DestroyCore.
    /// </summary>
    public enum CORETYPE
    {
        MAIN_CORE = 1,
        SUB_CORE = 2,
        PORTAL_CORE = 3
    }
}
