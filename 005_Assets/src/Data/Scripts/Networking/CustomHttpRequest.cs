/*
 * Runs a one-shot web request on a throwaway GameObject: Request builds it, a coroutine polls
 * until done, logs the body, calls back only without error, then destroys it.
 */
using System;
using System.Collections;
using UnityEngine;

public class CustomHttpRequest : MonoBehaviour
{
    private string _url;
    private Action _onResult;
	
    void Start()
    {
        StartCoroutine("HttpRequest");
    }

    IEnumerator HttpRequest()
    {
        WWW req = new WWW(_url);

        while (!req.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        Logger.i(req.text);

        if (string.IsNullOrEmpty(req.error) && _onResult != null)
        {
            _onResult();
        }

        Destroy(this.gameObject);
    }

    static public void Request(string url, Action onResult)
    {
        GameObject go = new GameObject("CustomHttpRequest");
        var custom = go.AddComponent<CustomHttpRequest>();

        // Start runs only on a later frame, after these assignments, so the coroutine reads the
        // values set here.
        custom._url = url;
        custom._onResult = onResult; 
    }
}
