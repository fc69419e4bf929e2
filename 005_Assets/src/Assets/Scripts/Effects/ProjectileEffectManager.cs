/*
 * Spawns hit visuals from notification data. For an archer attack, it places a shot effect and a
 * mass effect at the destination; for nova damage, it places a shot effect on the enemy that was
 * hit.
 */
using UnityEngine;

public class ProjectileEffectManager : MonoBehaviour
{
    [SerializeField]
    public GameObject shootEffectPrefab;
    [SerializeField]
    public GameObject shootMassEffectPrefab;

    private GameObject _shootEffect;
    private GameObject _shootMassEffect;
    
    // Use this for initialization
    void Start()
    {
    }

    public void OnArcherThirdAttack(NotificationCenter.Notification notification)
    {
        var dst = (Vector3)notification.data["destPosition"];
        // Fixed heights override the destination's own y: 0.4 for the shot effect and 0.2 for the
        // mass effect.
        dst.y = 0.4f;
        Instantiate(shootEffectPrefab, dst, Quaternion.identity);
        dst.y = 0.2f;
        Instantiate(shootMassEffectPrefab, dst, Quaternion.identity);
    }

    public void OnNovaDamageEffect(NotificationCenter.Notification notification)
    {
        var enemy = (GameObject)notification.data["enemy"];
        var resultEffect = Instantiate(
            shootEffectPrefab,
            enemy.transform.position + new Vector3(0f, 0.5f, 0f),
            Quaternion.identity
        ) as GameObject;
        
        // Parented so the effect moves with the enemy.
        resultEffect.transform.parent = enemy.transform;
    }

}
