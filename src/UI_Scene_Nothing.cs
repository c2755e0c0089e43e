using UnityEngine;

/// <summary>
/// Creates the movie that sceneMover marks as next, then destroys its own object after 0.5 s.
/// </summary>
public class UI_Scene_Nothing : MonoBehaviour {
	// Use this for initialization
	void Start () {
        GameContext inst = GameContext.GetInstance;
        SWF_UI_Broker.GetInstance.CreateSWF_UI(inst.sceneMover.SWF2Load, false);

       
        Destroy(this.gameObject, 0.5f);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
