using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The archmage boss of offline levels: the offline twin of ArchmageNetworkBoss, driven by ArchmageBossHelper.
/// Its attacks are the specials ArchmageBossHelper chooses.
/// </summary>
public class ArchmageBoss : BaseEnemy, IArchmageBoss
{
    public ParticleSystem healingEffectPrefab;

    public GameObject meleeEffectPrefab;
    public GameObject soulPrefab;
    public GameObject targetBulletPrefab;
    public Transform arrowAttachPoint;
    public GameObject minionPrefab;
    public AudioSource healingAudioSource;

    [HideInInspector]
    public int AlivePriests { get; set; }

    [HideInInspector]
    public float LastTargetShootTime { get; set; }

    [HideInInspector]
    public float LastTeleportTime { get; set; }

    [HideInInspector]
    public float LastHealTime { get; set; }

    [HideInInspector]
    public Transform HealingTransform { get; set; }

    public List<Transform> TeleportPositions
    {
        get { return _teleportPositions; }
    }

    [HideInInspector]
    public ParticleSystem HealingEffect { get; set; }

    public List<Transform> MinionPosition
    {
        get { return minionPosition; }
    }

    public AudioSource HealingAudioSource
    {
        get { return healingAudioSource; }
    }

    public Transform ArrowAttachPoint
    {
        get { return arrowAttachPoint; }
    }

    private List<Transform> _teleportPositions = new List<Transform>();

    public List<Transform> minionPosition = new List<Transform>();

    public Object InstantiateCreateBullet()
    {
        return Instantiate(targetBulletPrefab, arrowSpawnPosition.transform.position, Quaternion.identity);
    }

    public Object InstantiateStartEffect()
    {
        return Instantiate(meleeEffectPrefab, arrowSpawnPosition.transform.position, Quaternion.identity);
    }

    public Object InstantiateCreateArrow()
    {
        return Instantiate(newBulletPrefab, arrowAttachPoint.position, Quaternion.identity);
    }

    public Object InstantiateHealingEffect()
    {
        return Instantiate(healingEffectPrefab, transform.position + new Vector3(0.0f, 0.1f, 0.0f), Quaternion.Euler(-90.0f, 0.0f, 0.0f));
    }

    public Object InstantiateMinionObject(Vector3 position, Quaternion rotation)
    {
        return Instantiate(minionPrefab, position, rotation);
    }

    public bool IsNetwork { get { return false; } }

    protected override void Awake()
    {
        base.Awake();
        if (stateMachine != null)
            ArchmageBossHelper.Init(this, this);
    }

    protected override void Start()
    {
        base.Start();
        ArchmageBossHelper.Start(this, this);
    }

    protected override void StartAttack()
    {
        var special = ArchmageBossHelper.ChooseSpecial(this, this);
        if (special == null || !Special(special))
            base.StartAttack();
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        ArchmageBossHelper.StartSpecial(this, this);
    }

    protected override void PerformSpecial()
    {
        base.PerformSpecial();
        ArchmageBossHelper.PerformSpecial(this, this);
    }

    public override void StopSpecial()
    {
        ArchmageBossHelper.StopSpecial(this, this);
        base.StopSpecial();
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (ArchmageBossHelper.OnAnimationEvent(this, this, eventName))
            return;
        base.OnAnimationEvent(eventName);
    }

    public override void OnArrowHit(BaseUnit target, Bullet bullet)
    {
        ArchmageBossHelper.OnArrowHit(this, this, target, bullet);
    }

    public override FiniteStateMachineList.StateAction DeleteArrowAction()
    {
        return ArchmageBossHelper.DeleteArrowAction(this, this);
    }

    public System.Collections.IEnumerator TeleportSpecialAction()
    {
        return ArchmageBossHelper.TeleportSpecialActions(this, this);
    }
}
