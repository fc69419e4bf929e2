using UnityEngine;

public class VersionLabel : MonoBehaviour {

    public UILabel vLabel;

	// Update is called once per frame
	void Update ()
	{
        vLabel.text = string.Format("{0}\n{1}\n{2}", CurrentBundleVersion.version, CurrentBundleVersion.identifier, PhotonNetwork.networkingPeer.ServerAddress);
	}
}
