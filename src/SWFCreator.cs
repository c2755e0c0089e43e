using UnityEngine;

public class SWFCreator : MonoBehaviour 
{
	public string SWF_FileName;

	// Use this for initialization
	void Start () 
	{
		// When the hub is off, names that IsLGFileName accepts load their "_LG" variant.
		if (!ComponentSwitch.c2sHub)
		{
			// non dratadex hub platform
			if (SWF_UI_Broker.IsLGFileName(SWF_FileName))
				SWF_FileName = SWF_FileName + "_LG";
		}
		
		SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_FileName);
		Destroy(gameObject,0.5f);
	}
}
