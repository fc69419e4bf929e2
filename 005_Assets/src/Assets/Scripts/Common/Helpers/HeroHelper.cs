/*
 * Holds default hero roster settings, the list of locked heroes with its unlock rules and price,
 * and the party share of experience.
 */
using System;
using System.Collections.Generic;
using Common.Types;
using Obravel.Extentions;
using Obravel.Common;

namespace Common.Helpers {
	public class HeroHelper {
		public const HeroType DefaultActive = HeroType.AxeMan;
		public const int DefaultExperience = 0;
		public const int DefaultLevel = 1;
		public readonly static IList<HeroType> DefaultTypes = new List<HeroType>(new[] {
																			HeroType.AxeMan,
																			 HeroType.SwordsMan,
																			 HeroType.Archer
																		 });



	    /// <summary>
	    /// HeroIsLocked and CanBeUnlockedForFree both read this list, so removing a hero from it
	    /// unlocks that hero for both checks.
	    /// </summary>
	    public static List<HeroType> LockedHeroes = new List<HeroType> {
                                                                             HeroType.Mage
	                                                                   };

	    public const float PartyExpCoeff = 0.3f;
		public const float SoloExpCoeff = 0.3f;
	    public const Int32 RequiredMinPartyLevel = 20;
    
        public static bool GetDefaultActive(HeroType heroType)
		{
            return heroType == HeroType.AxeMan;
		}

        public static bool HeroIsLocked(HeroType heroType) {
            return LockedHeroes.Contains(heroType);
	    }


	    public static bool CanBeUnlockedForFree(HeroType heroType, Int32 minHeroLevel) {
	        // Only a Mage that is still locked qualifies, and only once the lowest hero level
	        // reaches 20; level 19 gives false.
	        return (heroType == HeroType.Mage && HeroIsLocked(heroType)) ? minHeroLevel >= RequiredMinPartyLevel : false;
	    }
        public static Funds GetHeroPriceUnlock(HeroType heroType)
        {
            // A Mage costs (0, 100, 0), and every other hero falls back to (0, 1, 0).
            switch (heroType)
            {
                case HeroType.Mage:
                    return new Funds(0, 100, 0);
            }
            return new Funds(0, 1, 0);
        }


	    public const HeroType AnyHeroType = HeroType.Any;
		/// <summary>
		/// Returns 30% of the input, rounded with the Round extension, so 1000 gives 300.
		/// </summary>
		public static Int32 ExpForParty(Int32 exp) {
			return (exp*PartyExpCoeff).Round();
		}


        public const Byte DefaultRespect = 0;
        public const Byte DefaultReputationLevel = 0;
    }
}
