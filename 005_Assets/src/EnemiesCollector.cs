using UnityEngine;

public class EnemiesCollector : MonoBehaviour
{
    private const float pilonIgnoreRange = 4.0f;    //  ignore range between player and boss start pilars

    //  internal variables
    private BaseUnit closestUnit;
    private float distanceToUnit;
    public UnitType[] targetEnemyTypes;
}
