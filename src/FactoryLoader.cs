/*
 * Makes sure the tower, unit and effect factory scenes are loaded before the main menu is shown.
 * InitializeFactoryLoader checks for each factory component. If any is missing, it creates a
 * temporary object whose Awake starts a coroutine that loads the three scenes additively with
 * short pauses, switches to the main menu and destroys itself. If all three are present, it
 * switches from the loading screen to the main menu directly.
 */
using UnityEngine;
using System.Collections;

public class FactoryLoader : MonoBehaviour
{
	void Awake()
	{
		StartCoroutine(LoadLevelAsync());
	}

	IEnumerator LoadLevelAsync()
	{
		// Keeps the object, and with it the running coroutine, across scene changes until it
		// destroys itself.
		DontDestroyOnLoad(gameObject);

		yield return new WaitForSeconds(0.3f);
		yield return Application.LoadLevelAdditiveAsync("TowerFactory");					

		yield return new WaitForSeconds(0.3f);
		yield return Application.LoadLevelAdditiveAsync("UnitFactory");					

		yield return new WaitForSeconds(0.3f);
		yield return Application.LoadLevelAdditiveAsync("EffectFactory");

		yield return new WaitForSeconds(0.3f);
		GameContext.GetInstance.sceneMover.ChangeEmptySWFScene("none", SWF_UI_Broker.SWF_MAINMENU);

		Destroy(gameObject);
	}

	void LoadLevel()
	{
		DontDestroyOnLoad(gameObject);		
		Application.LoadLevelAdditive("TowerFactory");		
		Application.LoadLevelAdditive("UnitFactory");		
		Application.LoadLevelAdditive("EffectFactory");		
		Destroy(gameObject);
	}
	
	IEnumerator LoadLevelAsyncByTime()
	{
		DontDestroyOnLoad(gameObject);

		yield return new WaitForSeconds(0.3f);		
		Application.LoadLevelAdditive("TowerFactory");		

		yield return new WaitForSeconds(0.3f);
		Application.LoadLevelAdditive("EffectFactory");

		yield return new WaitForSeconds(0.3f);
		Application.LoadLevelAdditive("UnitFactory");	

		yield return new WaitForSeconds(0.3f);
		Destroy(gameObject);
	}

	public static void InitializeFactoryLoader()
	{
		if( NeedToInstantiate() )
		{
			GameObject loaderInstance = new GameObject("FactoryLoader");
			loaderInstance.AddComponent<FactoryLoader>();
		}
		else
		{
			GameContext.GetInstance.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_LOADING, SWF_UI_Broker.SWF_MAINMENU);		
		}
	}

	static bool NeedToInstantiate()
	{
		// FindObjectOfType returns null when no such component exists, and Unity objects test
		// false when null.
		Object factory = FindObjectOfType(typeof(CTowerFactory));
		if(!factory)	return	true;
		
		factory = FindObjectOfType(typeof(CEffectFactory));
		if(!factory)	return	true;
		
		factory = FindObjectOfType(typeof(CUnitFactory));
		if(!factory)	return	true;

		return false;
	}

	/// <summary>
	/// True only once all three factory components can be found.
	/// </summary>
	public static bool IsLoadingDone()
	{
		return !NeedToInstantiate();
	}
}
