/*
 * Takes the scene mover's pending stage name and clears it, unloads unused assets, starts an async
 * load if a name was set, then destroys itself.
 */
using UnityEngine;

public class Empty : MonoBehaviour
{
	public Empty ()
	{
	}
	
	private void Start(){
		var gc = GameContext.GetInstance;
		string tempLevel = gc.sceneMover.Stage2Load;
		gc.sceneMover.Stage2Load = string.Empty;
		Resources.UnloadUnusedAssets();
		if(tempLevel!=string.Empty){
			Application.LoadLevelAsync(tempLevel);
		}
		
		DestroyObject(gameObject);
	}
}
