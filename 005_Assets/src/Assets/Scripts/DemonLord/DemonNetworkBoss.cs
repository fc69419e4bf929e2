/*
 * Demon lord boss whose special logic lives in DemonBossHelper. The serialized crack prefabs, trap
 * spawner and weapon list are exposed through IDemonBoss for that helper to use. IsNetwork returns
 * false.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

public class DemonNetworkBoss : MovingNetworkBoss, IDemonBoss
{
    [SerializeField]
    private GameObject _crackEffect;

    [SerializeField]
    private GameObject _crackJumpEffect;

    [SerializeField]
    private List<DemonBossWeapon> _weapons;

    [SerializeField]
    private GameObject _trapSpawner;

    [HideInInspector]
    public bool IsNetwork { get { return false; } }

    public GameObject CrackEffectPrefab
    {
        get { return _crackEffect; }
    }

    public GameObject CrackJumpEffectPrefab
    {
        get { return _crackJumpEffect; }
    }

    public IList<DemonBossWeapon> Weapons
    {
        get { return _weapons; }
    }

    public GameObject TrapSpawnerPrefab
    {
        get { return _trapSpawner; }
    }

    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        nickNamePanel.nickNameLabel.text = Language.Get("General:Mob.DemonBoss");
    }

    protected override void StartSpecial()
    {
        // Turning comes first, so both the helper and the base start run with the boss already
        // facing its target.
        RotateToTargetAction().Perform();
        DemonBossHelper.StartSpecial(this, this);
        base.StartSpecial();
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (DemonBossHelper.OnAnimationEvent(this, this, eventName))
            return;
        base.OnAnimationEvent(eventName);
    }

    protected override Special ChooseSpecial(ref int param)
    {
        // param is not passed to the helper, so it keeps whatever value the caller supplied.
        return DemonBossHelper.ChooseSpecial(this, this);
    }
}
