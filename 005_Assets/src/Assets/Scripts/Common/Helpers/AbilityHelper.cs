/*
 * Holds the ability rules: at which hero level the second and third abilities unlock, what
 * unlocking and each upgrade cost as Funds, and which character level each ability level requires.
 * GetFunds falls back to GetAbilityUnlockPrice for level 0 and uses other pricing above it.
 */
using Common.Types;
using Common.Utils;

namespace Common.Helpers
{
    public class AbilityHelper
    {
        public const int UNLOCK_SPECIAL_1_LEVEL = 5;
        public const int UNLOCK_SPECIAL_2_LEVEL = 20;
        public const int SkillCount = 3;
        public const byte LockAbilityValue = 0;
        public const byte MaxAbilityLevel = 11;
        public static byte UnLockAbilityValue = 1;
        /// <summary>
        /// Starts with the first ability unlocked at level 1 and the other two locked at 0, one
        /// entry per SkillCount.
        /// </summary>
        public static readonly byte[] DefaultSkills = {UnLockAbilityValue, LockAbilityValue, LockAbilityValue};

        /// <summary>
        /// The higher threshold is checked first, so level 20 or more returns Buff, levels 5 to 19
        /// return Escape, and anything lower returns null.
        /// </summary>
        public static AbilityType? GetAbilityTypeForUnlockByLevel(int newLevel)
        {
            if (newLevel >= UNLOCK_SPECIAL_2_LEVEL)
                return AbilityType.Buff;
            if (newLevel >= UNLOCK_SPECIAL_1_LEVEL)
                return AbilityType.Escape;

            return null;
        }

        public static Funds GetAbilityUnlockPrice(AbilityType abilityType)
        {
            switch (abilityType)
            {
                case AbilityType.Escape:
                    return new Funds(0, 25, 0);
                case AbilityType.Buff:
                    return new Funds(0, 100, 0);
            }
            return new Funds(0, 0, 0);
        }

        /// <summary>
        /// For Directional, level 3 needs 8 + 2 * 3 = 14 and level 6 jumps to 22. For Escape, level
        /// 4 needs 18 and level 5 needs 20. For Buff, level 1 needs 21.
        /// </summary>
        public static int GetAllowedCharacterLevel(AbilityType abilityType, byte abilityLevel)
        {
            if (abilityLevel == 0) return 1;

            switch (abilityType)
            {
                case AbilityType.Directional:
                    if (abilityLevel < 6)
                    {
                        return 8 + (abilityLevel - 1) * 3;
                    }
                    return 22 + (abilityLevel - 6) * 2;
                case AbilityType.Escape:
                    if (abilityLevel < 5)
                    {
                        return 9 + (abilityLevel - 1) * 3;
                    }
                    return 20 + (abilityLevel - 5) * 2;
                case AbilityType.Buff:
                    return 20 + abilityLevel;
                default:
                    return 1;
            }
        }

        public static Funds GetFunds(byte abilityValue, AbilityType abilityType)
        {
            if (abilityValue == 0)
            {
                return GetAbilityUnlockPrice(abilityType);
            }
            if (abilityValue <= 5)
            {
                // The shift binds more loosely than the multiplications, so the result is (500 *
                // (type value + 1)) << level. For a type whose underlying value is 0, level 3
                // gives 500 << 3 = 4000.
                return new Funds((500 * (((byte) abilityType) + 1)*1 << abilityValue), 0, 0);
            }
            switch (abilityType)
            {
                case AbilityType.Directional:
                    // The cast truncates, so Directional level 6 gives 6.25 * 6 = 37.5, which
                    // becomes 37.
                    return new Funds(0, (int)(6.25 * abilityValue), 0);
                case AbilityType.Escape:
                    return new Funds(0, (int)(7.8125 * abilityValue), 0);
                case AbilityType.Buff:
                    return new Funds(0, (int)(15.625 * abilityValue), 0);
            }
            return new Funds(0, 0, 0);
        }
    }
}
