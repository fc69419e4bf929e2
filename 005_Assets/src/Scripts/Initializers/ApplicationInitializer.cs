/*
 * Keeps one application-wide initializer: Awake sets up logging, storage and ban lists, then Start
 * begins Facebook and push-token setup.
 */
using UnityEngine;
using Common.Utils;
using Obravel.Logger;

public class ApplicationInitializer : MonoBehaviour {
	public static ApplicationInitializer instance = null;

	void Awake() {
		// A later copy destroys its whole GameObject and returns before any setup, so the first
		// instance stays the one kept in instance.
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;

		Log.Logger = new CustomLogger();
		StorageClient.Initialize();

        Autobanning.LoadBannedWords();
		Autobanning.LoadProhibitedIDs();
		Log.w("Autobanning loaded");


	}

	void Start() {
		FacebookHelper.Instance.Init();
		PushTokenMngr.Instance.GetToken();
	}
}
