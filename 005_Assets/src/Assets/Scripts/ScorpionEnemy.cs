/*
 * Scorpion boss variant that never chooses a special and returns null.
 */
using UnityEngine;

public class ScorpionEnemy : ScorpionBoss
{
    protected override Special ChooseSpecial()
    {
        return null;
    }
}
