/*
 * Tracks which players' heroes have entered a shared trigger area. The local hero's first entry
 * sends an RPC to all clients, which adds that player's ID to a static set and sends the callback
 * message to the game manager. Awake resets the static state, and disconnects remove IDs.
 */
using System.Collections.Generic;
using UnityEngine;

public class NetworkAreaTrigger : Photon.MonoBehaviour {
    private static HashSet<int> players = new HashSet<int>();
    public static int PlayersInArea { get { return players.Count; } }
    public static Collider colliderTrigger;
    public static bool isHeroIn = false;
    public string callbackMessage;

    void Awake() {
        players.Clear();
        isHeroIn = false;
        colliderTrigger = collider;
    }

    void OnTriggerEnter(Collider other) {
        if(!isHeroIn && Hero.instance != null && Hero.instance.gameObject == other.gameObject) {
            isHeroIn = true;
            photonView.RPC("AddMember", PhotonTargets.All, PhotonNetwork.player.ID);
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
        players.Remove(otherPlayer.ID);
    }

    [PunRPC]
    void AddMember(int ID) {
        // A repeated ID leaves the count unchanged, but the callback still fires.
        players.Add(ID);
        InfoGameManager.current.SendMessage(callbackMessage);
    }
}
