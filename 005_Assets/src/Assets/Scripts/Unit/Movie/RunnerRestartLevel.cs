using UnityEngine;

public class RunnerRestartLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void OnClick()
    {

        Application.LoadLevel(0);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
