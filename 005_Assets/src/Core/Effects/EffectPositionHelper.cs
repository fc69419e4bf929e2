/*
 * Makes an effect follow a unit after StartUpdatePosition assigns it. Each frame the position is
 * rebuilt from the unit's horizontal position, its root bone height plus the effect's starting
 * height, and the head's local offset for mages.
 */
using UnityEngine;
using Common.Types;
using Debug = UnityEngine.Debug;

public class EffectPositionHelper : MonoBehaviour 
{
    private float startPositionY;
    private Transform transformLocalOffset;
    private BaseUnit unit;

    void Awake()
    {
        startPositionY = transform.position.y;
    }
    void Update()
    {
        if (unit == null)
            return;

        Vector3 position = (transformLocalOffset != null) ? transformLocalOffset.localPosition : Vector3.zero;
        // startPositionY is read in Awake, so the effect's own starting height becomes a fixed
        // lift above the root bone.
        position.y += startPositionY;
        position.y += (unit.rootBone != null) ? unit.rootBone.transform.position.y : 0;

        if (unit.transform != null)
        {
            position.x += unit.transform.position.x;
            position.z += unit.transform.position.z;
        }
        transform.position = position;
    }
    public void StartUpdatePosition(BaseUnit baseunit)
    {
        if (baseunit == null)
            return;

        unit = baseunit;
        transformLocalOffset = ((unit.GetHeroType() == HeroType.Mage)) ? (unit as Wizard).transformHead as Transform : null;
    }
}
