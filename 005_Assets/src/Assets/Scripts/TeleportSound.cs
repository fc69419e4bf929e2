/*
 * Plays the teleport sound once, on the first frame after scene loading ends.
 */
using UnityEngine;

public class TeleportSound : MonoBehaviour
{
	bool played;

	void Update()
	{
		if(!played && !SceneLoader.IsSceneLoading)
		{
			EffectsManager.instance.PlaySFX("Teleport");
			played = true;

		}
	}
}
