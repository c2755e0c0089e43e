using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws HP bars over sub cores: a bar object above each core, its width the core's hp over its
/// maximum. Made on first use, in the battle scene.
/// </summary>
public class CCoreHPBarEmitter : MonoBehaviour
{
	private const string HP_BAR_PREFAB = "UI/CoreHPBar";

	private static CCoreHPBarEmitter emitter;

	private Dictionary<CoreBase, Transform> bars = new Dictionary<CoreBase, Transform>();

	public static CCoreHPBarEmitter CoreHpBarEmitter
	{
		get
		{
			if (emitter == null)
				emitter = new GameObject("CoreHPBarEmitter").AddComponent<CCoreHPBarEmitter>();
			return emitter;
		}
	}

	public void AddHPBar(CoreBase core, Vector3 offset, float scale)
	{
		GameObject bar = (GameObject)Instantiate(Resources.Load(HP_BAR_PREFAB), core.transform.position + offset, Quaternion.identity);
		bar.transform.parent = core.transform;
		bar.transform.localScale = new Vector3(scale, scale, scale);
		bars[core] = bar.transform;
	}

	private void Update()
	{
		foreach (KeyValuePair<CoreBase, Transform> bar in new List<KeyValuePair<CoreBase, Transform>>(bars))
		{
			if (bar.Key == null)
			{
				bars.Remove(bar.Key);
				continue;
			}
			Vector3 scale = bar.Value.localScale;
			bar.Value.localScale = new Vector3(scale.y * Mathf.Clamp01(bar.Key.hp / bar.Key.MaxHP), scale.y, scale.z);
		}
	}
}
