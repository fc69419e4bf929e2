/*
 * Enemy whose jump behaviour lives in JumpZombieEnemyHelper: each lifecycle hook passes this
 * object, as both the enemy and the interface, to the matching helper method. Most hooks call the
 * base first; the animation handler asks the helper first.
 */
using UnityEngine;

public class JumpZombieEnemy : BaseEnemy, IJumpZombieEnemy
{
    [HideInInspector]
    public bool IsJumpAllow { get; set; }

    [HideInInspector]
    public bool IsNetwork { get { return false; } }

    public Special ChooseSomeSpecial(ref int par) {
        return ChooseSpecial(ref par);
    }

    protected override void Awake() {

        base.Awake();
        JumpZombieEnemyHelper.Init(this, this);       
    }

    protected override void Start() {

        base.Start();

        JumpZombieEnemyHelper.Start(this, this);
    }

    protected override void StartSpecial() {

        base.StartSpecial();
        JumpZombieEnemyHelper.StartSpecial(this, this);
        
    }

    protected Special ChooseSpecial(ref int param) {
        return JumpZombieEnemyHelper.ChooseSpecial(this, this, ref param);
    }

    protected override void OnAnimationEvent(string eventName) {

        // A true result means the helper handled the event, so the base handler is skipped.
        if (JumpZombieEnemyHelper.OnAnimationEvent(this, this, eventName)) 
            return;

        base.OnAnimationEvent(eventName);
    }
}
