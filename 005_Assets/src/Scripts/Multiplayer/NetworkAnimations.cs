/*
 * Mirrors unit animations across the Photon network. On the owning client, Start registers this
 * effect with the unit's animation runner, so its start and stop calls become RPCs that make the
 * other clients play or stop animations on their copy of the unit.
 */
using UnityEngine;
using Obravel.Logger;

public class NetworkAnimations : BaseAnimationEffect {
    PhotonView _photonView;
    BaseUnit _unit;

    protected override void Start() {
        _photonView = PhotonView.Get(this);
        _unit = GetComponent<BaseUnit>();

        if(_photonView.isMine) {
            GetComponentInChildren<BaseUnitAnimationRunner>().RegisterEffect(this);
            animationNames = new string[] { "iddle", "run", "attack1", "attack2", "attack3", "gothit", "death" };
        }
    }

    public override void StartAnimation(string name) {
        Log.i("Start animation:" + name);
        if(_photonView.isMine) {
            // Only the owner sends, so remote copies never echo an animation back.
            _photonView.RPC("StartNetworkAnimation", PhotonTargets.Others, new object[] { name });
        }
    }

    public override void StopAnimation(string name) {
        _photonView.RPC("StopNetworkAnimation", PhotonTargets.Others, new object[] { name });
    }

    [PunRPC]
    void StartNetworkAnimation(string name, PhotonMessageInfo message) {
        _unit.PlayAnimation(name);
    }

    [PunRPC]
    void StopNetworkAnimation(string name, PhotonMessageInfo message) {
        // The name is ignored: whatever animation the runner currently plays is stopped.
        _unit.animationRunner.animation.Stop();
    }
}
