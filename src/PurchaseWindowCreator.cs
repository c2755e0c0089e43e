/*
 * On start, creates the SWF_INGAME_EYE UI and then removes its own object.
 */
using UnityEngine;

public class PurchaseWindowCreator : MonoBehaviour {
	
	void Start()
	{
		SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_INGAME_EYE);
		Destroy(gameObject, 0.5f);
	}
}
