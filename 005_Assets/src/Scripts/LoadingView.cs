using UnityEngine;

// The loading alert (AlertManager.loadingView): a header and a message, shown while the game waits; after its
// timeout it calls TimeoutDelegate. It is also the view of SceneLoader while a scene loads.
public class LoadingView : MonoBehaviour, ISceneLoaderView
{
	public static OnLoadingTimeoutDelegate TimeoutDelegate;

	public UILabel header;
	public UILabel text;
	public float timeout;

	private float shownAt;

	void Awake()
	{
		SceneLoader.View = this;
	}

	void OnEnable()
	{
		shownAt = Time.realtimeSinceStartup;
	}

	// As SceneLoader's view it shows and hides the loading alert through AlertManager.
	public void Show()
	{
		AlertManager.ShowLoadingAlert();
	}

	public void Hide()
	{
		AlertManager.HideLoadingAlert();
	}

	public void SetTimeout(float seconds)
	{
		timeout = seconds;
		shownAt = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if (timeout <= 0 || Time.realtimeSinceStartup - shownAt < timeout)
			return;
		timeout = 0;
		OnLoadingTimeoutDelegate callback = TimeoutDelegate;
		TimeoutDelegate = null;
		AlertManager.HideLoadingAlert();
		if (callback != null)
			callback();
	}
}
