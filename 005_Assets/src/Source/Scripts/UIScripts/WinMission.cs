/*
 * Shown only in single-player or dungeon play outside the tutorial; a click calls CheatWinMission.
 * Both steps need a current InfoGameManager.
 */
using UnityEngine;

public class WinMission : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (InfoGameManager.current != null) {
			gameObject.SetActive((AccountState.isSinglePlayer ||  AccountState.isDungeon) && !AccountState.isTutorial);
		}
	}
	
	void OnClick () {
		if (InfoGameManager.current != null) {
			InfoGameManager.current.CheatWinMission();
		}
	}
}
