/*
 * Holds an amount in three integer currencies (gold, crystal and teeth) and supports comparing,
 * validating, converting and combining such amounts. The arithmetic operators first call
 * CheckValid on their operands and return new instances, while Set is the only member besides the
 * constructors that changes an existing instance. Equals and == both count two instances equal
 * when all three amounts match, and AmountType is the key that Get, Set, NotZero and ToDictionary
 * map onto the three properties.
 */
using System;
using System.Collections.Generic;
using Obravel.Extentions;

namespace Common.Types
{
    public class Funds
    {
        public Funds(int gold = 0, int crystal = 0, int teeth = 0)
        {
            Gold = gold;
            Crystal = crystal;
            Teeth = teeth;
        }

       /// <summary>
       /// Copies the three amounts, so later Set calls on either instance do not affect the other;
       /// a null argument throws NullReferenceException.
       /// </summary>
       public Funds(Funds other)
        {
            Gold = other.Gold;
            Crystal = other. Crystal;
            Teeth = other. Teeth;
        }

        protected bool Equals(Funds other)
        {
            return Gold == other.Gold && Crystal == other.Crystal && Teeth == other.Teeth;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requiring the exact runtime type means a subclass instance never equals a base Funds
            // with the same amounts.
            if (obj.GetType() != GetType()) return false;

            return Equals((Funds)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var result = Gold ^ Gold;
                result = 31 * result + (Crystal ^ Crystal);
                result = 31 * result + (Teeth ^ Teeth);
                return result;
            }
        }

        public int Gold { get; private set; }

        public int Crystal { get; private set; }

        public int Teeth { get; private set; }

        public bool Has(Funds funds)
        {
            return Gold >= funds.Gold && Crystal >= funds.Crystal && Teeth >= funds.Teeth;
        }

        /// <summary>
        /// Reports the shortfall per currency, counting 0 for any currency already covered; for
        /// example, holding (10, 5, 0) and asking for (12, 3, 1) yields diff (2, 0, 1) and returns
        /// false. When nothing is short, diff is null rather than an empty Funds.
        /// </summary>
        public bool Has(Funds funds, out Funds diff)
        {
            int dGold = Gold < funds.Gold ? funds.Gold - Gold : 0;
            int dCrystal = Crystal < funds.Crystal ? funds.Crystal - Crystal : 0;
            int dTeeth = Teeth < funds.Teeth ? funds.Teeth - Teeth : 0;
            if (dGold > 0 || dCrystal > 0 || dTeeth > 0)
            {
                diff = new Funds(dGold, dCrystal, dTeeth);
                return false;
            }

            diff = null;
            return true;
        }

        /// <summary>
        /// Never returns false: an invalid amount throws instead, so callers use it as a guard
        /// before arithmetic.
        /// </summary>
        public bool CheckValid()
        {
            if (Valid)
                return true;
            throw new Exception("Funds validation failed, value are less then 0: " + ToString());
        }

        /// <summary>
        /// Zero counts as valid; only a negative amount in any currency fails.
        /// </summary>
        public bool Valid
        {
            get
            {
                if (Gold < 0 || Crystal < 0 || Teeth < 0)
                {
                    return false;
                }
                return true;
            }
        }

        public bool NotEmpty
        {
            get { return Gold != 0 || Crystal != 0 || Teeth != 0; }
        }

        /// <summary>
        /// AmountType values other than the three handled here report false, just as Get reports 0
        /// for them.
        /// </summary>
        public bool NotZero(AmountType amountType)
        {
            switch (amountType)
            {
                case AmountType.Gold:
                    return Gold != 0;
                case AmountType.Crystal:
                    return Crystal != 0;
                case AmountType.Teeth:
                    return Teeth != 0;
            }
            return false;
        }

        public int Get(AmountType amountType)
        {
            switch (amountType)
            {
                case AmountType.Gold:
                    return Gold;
                case AmountType.Crystal:
                    return Crystal;
                case AmountType.Teeth:
                    return Teeth;
            }
            return 0;
        }

        /// <summary>
        /// Enumerates every declared AmountType value, so any value not handled by Get appears with
        /// 0.
        /// </summary>
        public Dictionary<AmountType, int> ToDictionary()
        {
            var retValue = new Dictionary<AmountType, int>();
            foreach (AmountType amountType in Enum.GetValues(typeof(AmountType)))
            {
                retValue[amountType] = Get(amountType);
            }
            return retValue;
        }

        /// <summary>
        /// Assigns without validation, so a negative value can be stored and is only caught later
        /// by CheckValid; unhandled AmountType values are ignored.
        /// </summary>
        public void Set(AmountType amountType, int value)
        {
            switch (amountType)
            {
                case AmountType.Gold:
                    Gold = value;
                    break;
                case AmountType.Crystal:
                    Crystal = value;
                    break;
                case AmountType.Teeth:
                    Teeth = value;
                    break;
            }
        }

        public override string ToString()
        {
            return String.Format("[Funds: Gold={0}, Crystal={1}, Teeth={2}, Valid={3}]", Gold,
                Crystal, Teeth, Valid);
        }

        /// <summary>
        /// Folds crystal into gold through GameParams.CrystalToGold and ignores teeth;
        /// ToCrystalOnly does the reverse for gold.
        /// </summary>
        public int ToGoldOnly()
        {
            return Gold + GameParams.CrystalToGold(Crystal);
        }

        public int ToCrystalOnly()
        {
            return Crystal + GameParams.GoldToCrystal(Gold);
        }

        #region Operator Overload
        public static Funds operator +(Funds a, Funds b)
        {
            a.CheckValid();
            b.CheckValid();
            return new Funds(a.Gold + b.Gold, a.Crystal + b.Crystal, a.Teeth + b.Teeth);
        }

        /// <summary>
        /// The Has check guarantees every difference is non-negative; for example, (5, 2, 0) minus
        /// (3, 2, 0) gives (2, 0, 0), while minus (6, 0, 0) throws.
        /// </summary>
        public static Funds operator -(Funds a, Funds b)
        {
            a.CheckValid();
            b.CheckValid();
            if (!a.Has(b))
            {
                throw new Exception("Operator '-' failed, because - 'a' not contains 'b'");
            }
            return new Funds(a.Gold - b.Gold, a.Crystal - b.Crystal, a.Teeth - b.Teeth);
        }

        /// <summary>
        /// Each product is converted back to an int with DoubleExt.Round; for example, (10, 4, 0)
        /// times 1.5 gives (15, 6, 0).
        /// </summary>
        public static Funds operator *(Funds a, float value)
        {
            a.CheckValid();
            if (value < 0)
            {
                throw new Exception("Operator '*' failed, because - value is less then zero");
            }
            return new Funds(DoubleExt.Round(a.Gold * value), DoubleExt.Round(a.Crystal * value), DoubleExt.Round(a.Teeth * value));
        }

        /// <summary>
        /// A negative divisor throws, but zero passes the check and reaches the float division.
        /// </summary>
        public static Funds operator /(Funds a, float value)
        {
            a.CheckValid();
            if (value < 0)
            {
                throw new Exception("Operator '/' failed, because - value is less then zero");
            }
            return new Funds(DoubleExt.Round(a.Gold / value), DoubleExt.Round(a.Crystal / value), DoubleExt.Round(a.Teeth / value));
        }

        public static bool operator ==(Funds a, Funds b)
        {
            // Also covers both sides being null, which counts as equal.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // Casting to object avoids calling this operator recursively when testing for null.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Gold == b.Gold && a.Crystal == b.Crystal && a.Teeth == b.Teeth;
        }

        public static bool operator !=(Funds a, Funds b)
        {
            return !(a == b);
        }        
        #endregion
    }
}
