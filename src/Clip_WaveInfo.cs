/*
 * Drives a wave timeline in which upcoming enemy waves become icons that run from a start point to
 * an end point, and the "current / total" text advances as icons expire. In normal mode the wave
 * list comes from the stage's wave UI file. Each frame Update turns entries due within a
 * look-ahead window into icons and removes at most one expired icon. In endless mode Update
 * creates one icon whenever the wave control's count changes and starts the spawn navigator. The
 * Flash clips come in through SetValueClip, SetWavePointValue and SetTimePauseText, and time-stop
 * events delay pending entries and show a countdown.
 */
using UnityEngine;
using System.Collections.Generic;
using Scaleform;
using GFx = Scaleform.GFx;

public class Clip_WaveInfo : MonoBehaviour
{
	GFx.Value							waveInfoTextClip = null;
	GFx.Value							waveStartPoint = null;
	GFx.Value							waveEndPoint = null;

	GFx.Value							timePauseSec   = null;
	
	/// <summary>
	/// Icons in creation order; Update only ever checks the first one, so it relies on creation
	/// order matching time order.
	/// </summary>
	LinkedList<UIWavebarEntity_SF>		currentIcons = new LinkedList<UIWavebarEntity_SF>();
	
	//스테이지파일명
	string								waveFolderName = null;
	/// <summary>
	/// Last wave count seen in endless mode; it starts at 0, so the first nonzero count creates an
	/// icon.
	/// </summary>
	int 								preWaveCount;
	bool								isWorking = true;	//웨이브 UI 멈추기
	
	/// <summary>
	/// Entries not yet turned into icons, taken from index 0. Null means not loaded, and in normal
	/// mode Update then calls Initialize again each frame.
	/// </summary>
	List<WavePropertyUI> 				wave = null;
	/// <summary>
	/// Maps an enemy ID to the suffix of its icon template name, "WaveClip_" plus this value; an ID
	/// missing here makes CreateNewIcon throw KeyNotFoundException.
	/// </summary>
	public Dictionary<int, string>		UnitAttribute = new Dictionary<int, string>();
	/// <summary>
	/// Enemy ID to sort rank; the icons of one wave are created highest rank first.
	/// </summary>
	Dictionary<int, int>				SortEnemyID = new Dictionary<int, int>();
	
	/// <summary>
	/// Icon templates; CreateNewIcon clones the ones whose GameObject name matches.
	/// </summary>
	public Clip_WaveInfoUnitIcon[]		icons;
	
	//적들 소환 info
	SpawnNavi							navi;
	
	int								WaveMaxCount;
	int								currentWave;
	/// <summary>
	/// Seconds left on the time-stop countdown; elasedStopTime collects frame time until a full
	/// second has passed.
	/// </summary>
	int									stopTime = 0;
	float 							elasedStopTime = 0f;
	
	/// <summary>
	/// Loads the wave list only while a stage is running and is not paused, cleared or over. The
	/// file is found by map number: map 3 searches "Stage03" files with the .pdt extension, and
	/// only the first match is used. When nothing matches, wave stays null and Update tries again
	/// next frame.
	/// </summary>
	public void Initialize()
	{
		GameContext context = GameContext.GetInstance;
		CStageBase stage = context.stage;
		if (stage && !stage.IsStageClear() && !stage.IsStageOver() && !stage.IsPause())
		{
			string[] waveUIFile = CFileManager.GetFileListInDirectory(
				"waveui",
				"Stage" + context.StageMapNum.ToString("00"),
				".pdt");
			
			if(waveUIFile.Length <= 0)
			{
				return;
			}
			
			// Clears old icons and the previous list before loading.
			DestoryAll();
			
			wave = SetWaveUIPropertyList(waveUIFile[0]);
			currentWave = 0;
			
			// The time-stop handlers are registered only after a list has been loaded.
			TimedEventHandler.GetInstance.RegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP,
				new TimedEventHandler.TimedEvent(this.TimeStopEventReceiver));
			TimedEventHandler.GetInstance.RegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_RESUME,
				new TimedEventHandler.TimedEvent(this.TimeResumeEventReceiver));
		}
	}

	/// <summary>
	/// In normal mode each CSV line becomes one entry, in file order. Endless mode ignores the file
	/// and returns one placeholder entry: enemy 1, index 0, time 20.
	/// </summary>
	public List<WavePropertyUI> SetWaveUIPropertyList(string fileName)
	{
		string stageFileName = FileConstants.WaveUIDirectory 
				+ fileName + FileConstants.CSVfileExt;
		
		CSVLoader loader = new CSVLoader(stageFileName, null);
		WavePropertyUI waveProperty = null;
		List<WavePropertyUI> tempWaveList = new List<WavePropertyUI>();
		
		if(!GameContext.GetInstance.isEndlessMode)
		{
			for (int index = 0; index < loader.LineMaxNum; index++)
			{
				waveProperty = new WavePropertyUI(loader);
				
				tempWaveList.Add(waveProperty);
				loader.NextLine();			
			}
		}
		else
		{
			waveProperty = new WavePropertyUI();
			waveProperty.m_EnemyID.Add(1);
			waveProperty.m_Index = 0;
			waveProperty.m_Time = 20;
			tempWaveList.Add(waveProperty);
		}
		
		return tempWaveList;
	}

	/// <summary>
	/// Also turns this GameObject on or off. WaveMaxCount is filled in Start, so a call before
	/// Start shows 0 as the total; endless mode shows the count alone.
	/// </summary>
	public void SetValueClip(Scaleform.GFx.Value clip, bool visible = true)
	{
		waveInfoTextClip = clip;
		gameObject.active = visible;
		
		if (waveInfoTextClip != null)
		{
			string val = "1 / " + WaveMaxCount;
			if(GameContext.GetInstance.isEndlessMode)
			{
				val = "1";
			}
			waveInfoTextClip.SetText(val);
		}
	}
	
	public void SetTimePauseText(Scaleform.GFx.Value timeTxt)
	{
		timePauseSec = timeTxt;
	}

	/// <summary>
	/// Destroys every icon GameObject and drops the pending list; on the next frame with a stage,
	/// Update goes back to Initialize.
	/// </summary>
	public void DestoryAll()
	{
		while(currentIcons.Count > 0)
		{
			if(currentIcons.First.Value != null)	Destroy(currentIcons.First.Value.gameObject);
			currentIcons.RemoveFirst();
		}
		
		if (wave != null)
		{
			wave.Clear();
			wave = null;
		}
	}

	public void SetWavePointValue(Scaleform.GFx.Value start, Scaleform.GFx.Value end)
	{
		waveStartPoint = start;
		waveEndPoint = end;
	}

	/// <summary>
	/// Fills the lookup tables; Dictionary.Add throws on a repeated key, so these must run only
	/// once.
	/// </summary>
	void Start()
	{		
		SetUnitIDSort();
		SetUnitAttribute();
		
		WaveMaxCount = GameAssetManagers.GetInstance.waveControl.GetEndWaveNumber();		
	}

	// Update is called once per frame
	void Update()
	{	
		GameContext context = GameContext.GetInstance;
		
		// Without a stage, everything is cleared each frame.
		if(!context.stage)
		{
			DestoryAll();
		}
		
		// Loads lazily, and the frame that loads does nothing else.
		if(wave == null && context.stage && !context.isEndlessMode)
		{
			Initialize();
			return;
		}
		
		// The spawn navigator is looked up once and reused; endless mode starts it when a new wave
		// begins.
		if (!navi)
		{
			navi = FindObjectOfType(typeof(SpawnNavi)) as SpawnNavi;
		}
		
		CStageBase stage = context.stage;
		// Runs only while the game is going; during a time stop isWorking is false and the
		// countdown branch below runs instead.
		if (context.gameData.isGameStart && stage && 
			!stage.IsPause() && 
			!stage.IsStageClear() && 
			!stage.IsStageOver() && isWorking)
		{
			if(!context.isEndlessMode)
			{//일반모드
				// The break removes at most one expired icon per frame. The wave text moves to
				// that icon's index when it is higher: an expiring icon with index 4 while
				// currentWave is 3 shows "4 / " and the total.
				while (currentIcons.Count > 0 && (currentIcons.First.Value.time < context.gameData.StageTime))
				{
					if(currentIcons.First.Value != null)
					{
						// 다음 wave 로
						if (currentIcons.First.Value.index > currentWave)
						{
							currentWave = currentIcons.First.Value.index;
							
							if (waveInfoTextClip != null)
							{
								string value = currentWave + " / " + WaveMaxCount;
								waveInfoTextClip.SetText(value);
							}
						}
						
						Destroy(currentIcons.First.Value.gameObject);
					}
					
					currentIcons.RemoveFirst();
					break;
				}
				
				// Icons are created only after the text clip has been set.
				if (waveInfoTextClip == null)
				{
					return;
				}
				
				// An entry becomes an icon once its time is within StageTime plus TimePeriod plus
				// 12 s. Example: with TimePeriod 10 and StageTime 50, an entry at 71 is created
				// now and one at 72 waits. CreateNewIcon reads wave[0], so the removal has to come
				// after it.
				while (wave.Count > 0 && (wave[0].m_Time < context.gameData.StageTime + UIWavebarEntity_SF.TimePeriod + 12f))
				{
					CreateNewIcon(wave[0].m_EnemyID);
					wave.RemoveAt(0);
				}
			}
			else
			{
				WaveControlBase wc = GameAssetManagers.GetInstance.waveControl;
				int waveCount = wc.GetWaveCount();
				
				// Same one-per-frame expiry as normal mode, but without updating the wave text.
				if (currentIcons.Count > 0 && (currentIcons.First.Value != null) &&
					(currentIcons.First.Value.time < context.gameData.StageTime))
				{
					Destroy(currentIcons.First.Value.gameObject);
					currentIcons.RemoveFirst();
				}
				
				// A changed count means a new wave has started: the text shows the count alone,
				// one icon is made, and the navigator starts with the same property.
				if(waveCount != preWaveCount)
				{
					if(waveInfoTextClip != null)
					{
						waveInfoTextClip.SetText(waveCount.ToString());
					}
					
					WaveProperty wp = wc.GetCurrentWaveProperty();
					CreateNewIcon(wp);
					
					navi.StartNaviCoro(wp);
					
					preWaveCount = waveCount;
				}			
			}
		}
		else if(!isWorking)
		{
			// Each full second decrements stopTime, never below 0, and shows it with two digits; 5
			// becomes "04".
			elasedStopTime += Time.deltaTime;
			
			if (elasedStopTime >= 1.0f)
			{
				--stopTime;
				if(stopTime < 0)	stopTime = 0;
				
				timePauseSec.SetText(stopTime.ToString("00"));
				elasedStopTime = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// Higher values sort first. IDs from 1010 upward are ranked among the others rather than above
	/// them: 1010 ranks 11, just above ID 11 at 10.
	/// </summary>
	void SetUnitIDSort()
	{
		SortEnemyID.Add(19,  19);
		SortEnemyID.Add(1018, 18);
		SortEnemyID.Add(17,  17);
		SortEnemyID.Add(1016, 16);
		SortEnemyID.Add(15,  15);
		SortEnemyID.Add(1014,  14);
		SortEnemyID.Add(1013,  13);
		SortEnemyID.Add(1012,  12);
		SortEnemyID.Add(1010,  11);
		SortEnemyID.Add(11, 10);
		SortEnemyID.Add(9,  9);
		SortEnemyID.Add(8,   8);
		SortEnemyID.Add(7, 7);
		SortEnemyID.Add(6,  6);
		SortEnemyID.Add(5,  5);
		SortEnemyID.Add(4,  4);
		SortEnemyID.Add(3,  3);
		SortEnemyID.Add(2,  2);
		SortEnemyID.Add(1,  1);
		
	}
	
	/// <summary>
	/// The keys must cover every enemy ID a wave can contain; the value picks the icon template.
	/// </summary>
	void SetUnitAttribute()
	{
		UnitAttribute.Add(1, "bio_light");			//1
		UnitAttribute.Add(2, "bio_heavy");			//2
		UnitAttribute.Add(3, "bio_heavy");			//3
		UnitAttribute.Add(4, "bio_light");			//4
		UnitAttribute.Add(5, "mechanic_light");		//5
		UnitAttribute.Add(6, "mechanic_light");		//6
		UnitAttribute.Add(7, "mechanic_heavy");		//7
		UnitAttribute.Add(8, "mechanic_heavy");		//8
		UnitAttribute.Add(9, "mechanic_heavy");		//9
		UnitAttribute.Add(11, "mechanic_light");	//11
		UnitAttribute.Add(1010, "air_light");
		UnitAttribute.Add(1012, "air_light");
		UnitAttribute.Add(1013, "air_heavy");
		UnitAttribute.Add(1014, "air_heavy");
		UnitAttribute.Add(15, "boss");				//15
		UnitAttribute.Add(1016, "boss");
		UnitAttribute.Add(17, "boss");				//17
		UnitAttribute.Add(1018, "boss");
		UnitAttribute.Add(19, "boss");				//19
		UnitAttribute.Add(9999, "mapchange");
	}

	void OnDestroy()
	{
		DestoryAll();
		
		if (timePauseSec != null)
		{
			timePauseSec = null;
		}
		
		if (waveInfoTextClip != null)
		{
			waveInfoTextClip = null;
		}
		
		if (waveStartPoint != null)
		{
			waveStartPoint = null;
		}
		
		if (waveEndPoint != null)
		{
			waveEndPoint = null;
		}
	}
	
	/// <summary>
	/// Sorts UnitID in place by descending rank with a selection sort, which also reorders the list
	/// held by wave[0]. A pair is compared only when both IDs have a rank. Example: [1, 15, 7]
	/// becomes [15, 7, 1]. Each ID then clones every template whose name matches its category.
	/// </summary>
	public void CreateNewIcon(List<int> UnitID)
	{
		//UnitID 정렬 (순환정렬)
		int i;
		int swap = 0;
		for(i = 0; i < UnitID.Count - 1; i++)
		{
			int comp = i;
			for(int j = i + 1; j < UnitID.Count; j++)
			{
				if (SortEnemyID.ContainsKey(UnitID[j]) && SortEnemyID.ContainsKey(UnitID[comp]) && SortEnemyID[UnitID[j]] > SortEnemyID[UnitID[comp]])
				{
					comp = j;
				}
			}
			
			swap = UnitID[i];
			UnitID[i] = UnitID[comp];
			UnitID[comp] = swap;
		}
		
		// Counts the icons made in this call; it spaces them one second apart and keeps each Flash
		// instance name distinct.
		int time = 0;
		
		foreach(int enemyID in UnitID)
		{
			foreach(Clip_WaveInfoUnitIcon flashclip in icons)
			{
				string clipName = "WaveClip_" + UnitAttribute[enemyID];
				if (flashclip.name == clipName)
				{
					++time;
					
					GameObject iconObject = Instantiate(flashclip.gameObject) as GameObject;
					
					Clip_WaveInfoUnitIcon tempComponent = iconObject.GetComponent<Clip_WaveInfoUnitIcon>();
					
					if (tempComponent.flashclip == null)
					{
						tempComponent.flashclip = new GFx.Value();
					}
					
					// Attaches the template's symbol under the start point at depth 4, with an
					// instance name built from the category and the counter.
					waveStartPoint.AttachMovie(ref tempComponent.flashclip,
						tempComponent.icon_clipName, clipName + time, 4);
					
					iconObject.layer = LayerMask.NameToLayer("UI");
					iconObject.transform.parent = transform;
					iconObject.transform.localRotation = Quaternion.identity;
					
					UIWavebarEntity_SF entity = iconObject.AddComponent<UIWavebarEntity_SF>();
					// Icon time is the wave time minus 8 plus the counter, so a wave at 40 with
					// three enemies gives 33, 34 and 35; wave[0] must still be the entry being
					// drawn.
					entity.SetWaveFactor(this.wave[0].m_Time - 8f + time, this.wave[0].m_Index);
					entity.SetWavePoint(waveStartPoint, waveEndPoint);
					
					currentIcons.AddLast(entity);
					
					// Recomputes offsets for all icons. Each icon within 0.1 s of the one before
					// it adds 1, and the count never resets along the list. Example: times 33, 34
					// and 34.05 give offsets 0, 0 and 1.
					int offset = 0;
					float preTime = 0;
					foreach(UIWavebarEntity_SF icon in currentIcons)
					{
						if (icon.time <= preTime + 0.1f)
						{
							++offset;
						}
						
						icon.offset = offset;
						
						preTime = icon.time;
					}
				}
			}
		}
	}

	/// <summary>
	/// Endless-mode variant for one enemy. It returns the first matching clone, or null when no
	/// template name matches. The counter is 1 when the icon is made, so the icon time is wp.m_Time
	/// - 7.
	/// </summary>
	public GameObject CreateNewIcon(WaveProperty wp)
	{
		int time = 0;
		
		foreach(Clip_WaveInfoUnitIcon flashclip in icons)
		{
			string clipName = "WaveClip_" + UnitAttribute[wp.m_EnemyID];
			if (flashclip.name == clipName)
			{
				++time;
				
				GameObject iconObject = (GameObject)Instantiate(flashclip.gameObject);
				
				Clip_WaveInfoUnitIcon tempComponent = iconObject.GetComponent<Clip_WaveInfoUnitIcon>();
				
				if (tempComponent.flashclip == null)
				{
					tempComponent.flashclip = new GFx.Value();
				}
				
				waveStartPoint.AttachMovie(ref tempComponent.flashclip,
					tempComponent.icon_clipName, clipName, 4);
				
				iconObject.layer = LayerMask.NameToLayer("UI");
				iconObject.transform.parent = transform;
				iconObject.transform.localRotation = Quaternion.identity;
				
				UIWavebarEntity_SF entity = iconObject.AddComponent<UIWavebarEntity_SF>();
				entity.SetWaveFactor(wp.m_Time - 8f + time, wp.m_Index);
				entity.SetWavePoint(waveStartPoint, waveEndPoint);
				
				currentIcons.AddLast(entity);
				
				int offset = 0;
				float preTime = 0;
				foreach(UIWavebarEntity_SF icon in currentIcons)
				{
					if (icon.time <= preTime + 0.1f)
					{
						++offset;
					}
					
					icon.offset = offset;
					
					preTime = icon.time;
				}
				
				return iconObject;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Delays every pending entry by the stop duration truncated to whole seconds; icons already
	/// created keep their times. It also halts Update's main branch and starts the visible
	/// countdown.
	/// </summary>
	void TimeStopEventReceiver(System.EventArgs args)
	{
		TimedEventHandler.TimedEventArgs requestArgs = args as TimedEventHandler.TimedEventArgs;
		foreach (WavePropertyUI waveProperty in wave)
		{
			waveProperty.m_Time += (int)requestArgs.time;
		}
		
		isWorking = false;
		
		timePauseSec.visible = true;
		stopTime = (int)requestArgs.time;
		timePauseSec.SetText(stopTime.ToString());
	}
	
	/// <summary>
	/// Resumes Update's main work and hides the countdown.
	/// </summary>
	void TimeResumeEventReceiver(System.EventArgs args)
	{
		isWorking = true;
		timePauseSec.visible = false;
	}
}
