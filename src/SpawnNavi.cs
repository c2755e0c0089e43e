using UnityEngine;
using System.Collections;

/// <summary>
/// Shows where the enemies of a wave spawn: a spawn marker on the HUD at the spawn point's place
/// (kept inside the screen), whose arrow (SpawnArrow_SF) points at it, for SHOW_TIME seconds.
/// </summary>
public class SpawnNavi : MonoBehaviour
{
	private const float SHOW_TIME = 5f;
	private const float SCREEN_MARGIN = 40f;
	private const string SPAWN_BODY_PREFAB = "UI/SpawnBody";

	public void StartNaviCoro(WaveProperty waveProperty)
	{
		StartCoroutine(ShowSpawnPoint(waveProperty));
	}

	private IEnumerator ShowSpawnPoint(WaveProperty waveProperty)
	{
		Vector3 spawnPoint = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().SpawnPoints[waveProperty.m_Location];
		GameObject body = (GameObject)Instantiate(Resources.Load(SPAWN_BODY_PREFAB));
		body.GetComponent<SpawnBody_SF>().LookatPos = spawnPoint;

		UIClip clip = body.GetComponent<UIClip>();
		while (clip.flashclip == null)
		{
			yield return null;
		}

		// The Flash stage counts y from the top.
		Vector3 onScreen = Camera.main.WorldToScreenPoint(spawnPoint);
		clip.position = new Vector3(Mathf.Clamp(onScreen.x, SCREEN_MARGIN, Screen.width - SCREEN_MARGIN), Mathf.Clamp(Screen.height - onScreen.y, SCREEN_MARGIN, Screen.height - SCREEN_MARGIN), 0f);

		yield return new WaitForSeconds(SHOW_TIME);
		Destroy(body);
	}
}
