/*
 * Create spawns a temporary GameObject that pings an address in a coroutine and passes the result
 * to the callback. The object then destroys itself, and a timeout reports -1.
 */
using UnityEngine;
using System.Collections;

public class PingObject : MonoBehaviour
{

	private void GetPing (string address, System.Action<int> onPing)
	{
		// Started by name, so the address and callback are packed into one object array for the
		// coroutine.
		this.StartCoroutine ("Pinging", new object[]{ address, onPing });
	}

	private IEnumerator Pinging (object[] obj)
	{
		string address = obj [0].ToString ();
		System.Action<int> actin = (System.Action<int>)obj [1];
		float startTime = Time.time;
		Ping ping = new Ping (address);
		while (!ping.isDone) {
			yield return new WaitForEndOfFrame ();
			// After more than 5 seconds of game time, the callback gets -1 and the object is
			// destroyed 0.1 seconds later.
			if ((Time.time - startTime) > 5) {			
				actin(-1);
				Obravel.Logger.Log.e ("Timeout ping to " + address);
				GameObject.Destroy (this.gameObject, 0.1f);
				yield break;
			}
		}
		// Elapsed seconds times 100, truncated; for example, 0.123 s reports 12. It is polled once
		// per frame, so its precision is limited to one frame.
		float time = (Time.time - startTime) * 100;
		actin ((int)time);
		Obravel.Logger.Log.i ("Ping to server: " + address + " : " + time);
		GameObject.Destroy (this.gameObject);
	}

	public static PingObject Create (string address, System.Action<int> onPing)
	{
		GameObject go = new GameObject ("Ping");
		PingObject pingObj = go.AddComponent<PingObject> ();
		pingObj.GetPing (address, onPing);
		return pingObj;
	}

}
