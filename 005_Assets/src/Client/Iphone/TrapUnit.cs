/*
 * A BaseUnit whose Awake and Update do nothing, used by BaseTrap.Trap as the unit that applies
 * trap damage.
 */
using UnityEngine;

public class TrapUnit : BaseUnit
{
    protected override void Awake()
    {
    }

    protected override void Update()
    {
    }
}
