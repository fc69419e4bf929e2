/*
 * Describes unit statistics. Each unit row has twelve float columns, six base values and six
 * increase values, and UnitStatsGSI adds three grid-wide experience coefficients. Mobs, raid mobs
 * and heroes reuse that layout through subclasses that differ in their enum key type and storage
 * key class. Among them, HeroStatsGSI alone narrows its key list, to a fixed set of four heroes.
 */
using System.Collections.Generic;
using Common.Types;
using Common.Utils.Parser.DataTypes;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Common.Unity3d.Extensions;
using Obravel.Extentions;
using Obravel.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class UnitStatsGRSI : GridRowStorageItem
    {
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                // Twelve floats, matching the twelve labels and the indexes 0 to 11 used by the
                // accessors below.
                return new List<BaseDataType>
					{
						BaseLibrary.Float,
						BaseLibrary.Float,
						BaseLibrary.Float,
						BaseLibrary.Float,
						BaseLibrary.Float,
						BaseLibrary.Float,
						BaseLibrary.Float,
						BaseLibrary.Float,
						BaseLibrary.Float,
						BaseLibrary.Float,
						BaseLibrary.Float,
						BaseLibrary.Float
					};
            }
        }

        protected override string[] DescriptionSource
        {
            get { return new[] { "HP", "MANA", "Regen HP", "Regen MANA", "STR", "DEF", "CON", "Increase HP", "Increase Mana", "Increase STR", "Increase DEF", "Increase CON" }; }
        }

		public float Health { get { return Get<float>(0); } }
		public float Mana { get { return Get<float>(1); } }
		public float RegenHealth { get { return Get<float>(2); } }
		public float RegenMana { get { return Get<float>(3); } }
		/// <summary>
		/// Reads the column labelled STR.
		/// </summary>
		public float Strange { get { return Get<float>(4); } }
		public float Defense { get { return Get<float>(5); } }
		public float Con { get { return Get<float>(6); } }
		public float IncreaseHealth { get { return Get<float>(7); } }
		public float IncreaseMana { get { return Get<float>(8); } }
		public float IncreaseStrange { get { return Get<float>(9); } }
		public float IncreaseDefense { get { return Get<float>(10); } }
		public float IncreaseCon { get { return Get<float>(11); } }
    }

    /// <summary>
    /// T is the enum whose values key the rows, and T1 is the key class, which must have a
    /// parameterless constructor.
    /// </summary>
    public abstract class UnitStatsGSI<T, T1> : EnumKeyGSI<T, UnitStatsGRSI, T1> where T : struct where T1 : GridStorageKey, new()
    {
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                return new List<BaseDataType>
					{
						BaseLibrary.Float,
						BaseLibrary.Float,
						BaseLibrary.Float
					};
            }
        }

        protected override string[] DescriptionSource
        {
            get { return new[] { "Exp coof", "Exp coof lower", "Exp coof bigger" }; }
        }

        public float ExpCoof { get { return Get<float>(0); } }
		public float ExpCoofLower { get { return Get<float>(1); } }
		public float ExpCoofBigger { get { return Get<float>(2); } }
    }

    /// <summary>
    /// Overrides nothing; only the MobType key and MobStatsStorageKey set it apart from
    /// RaidMobStatsGSI.
    /// </summary>
    public class MobStatsGSI : UnitStatsGSI<MobType, MobStatsStorageKey>
    {
       
    }

    public class RaidMobStatsGSI : UnitStatsGSI<RaidMobType, RaidMobStatsStorageKey>
    {
       
    }

    public class HeroStatsGSI : UnitStatsGSI<HeroType, HeroStatsStorageKey>
    {
        /// <summary>
        /// Shared by all instances. InnerKeys returns this same list, so these four heroes, in this
        /// order, are the only hero rows.
        /// </summary>
        private static readonly List<HeroType> Heroes = new List<HeroType>
		{
		    HeroType.Mage,
            HeroType.SwordsMan,
            HeroType.AxeMan,
            HeroType.Archer
		};
        protected override IEnumerable<HeroType> InnerKeys { get { return Heroes; } }
    }
}
