/*
 * Computes tower floor rewards as funds and score per floor, with every fifth floor doubled, plus
 * an optional streak bonus over a range of floors.
 */
using System;
using Common.Types;
using Obravel.Extentions;

namespace Common.Helpers {
	public class FinishTowerLevelHelper {
		public const Int16 MaxLevelSeconds = 60;
		public const Int16 MaxLevel = 100;

		public static Funds GetFunds(short towerLevel) {
			// Floor 10 gives 100, doubled to 200 because 10 is a multiple of 5.
			var funds = new Funds(50 + 5 * towerLevel, 0, 0);
			if (towerLevel%5 == 0) {
				funds.Set(AmountType.Gold, funds.Gold*2);
			}
			return funds;
		}

		public static int Score(short towerLevel) {
			int score = 100 + (towerLevel - 1) * 20;
			if (towerLevel%5 == 0) {
				score *= 2;
			}
			return score;
		}

		public static void GetReward(Int16 startTowerLevel, Int16 endTowerLevel, out Funds funds, out int score, bool withBonus = false) {
			funds = new Funds(0,0,0);
			score = 0;
			// The range is inclusive, and if start exceeds end the loop never runs, so both
			// results stay zero. With the bonus, three floors are multiplied by 1.3, while a
			// single floor keeps a factor of 1.
			for (short currentTowerLevel = startTowerLevel; currentTowerLevel <= endTowerLevel; currentTowerLevel++) {
				funds += GetFunds(currentTowerLevel);
				score += Score(currentTowerLevel);
			}
			if (withBonus) {
				funds = funds*GetBonus(endTowerLevel - startTowerLevel+1);
				score = (score * GetBonus(endTowerLevel - startTowerLevel + 1)).Round();
			}
		}

        public static Funds GetEnterFunds(Int16 floor) {
			return new Funds(50 + 5 * floor, 0, 0);
		}

		public static void ParseTowerInfo(int towerInfo, out Int16 towerLevel, out Int32 score) {
			// Score sits in the thousands and the level below them, so 12345 gives score 12 and
			// level 345.
			score = towerInfo/1000;
			towerLevel = (Int16)(towerInfo - score * 1000);
		}

		public static int GetBonus(Int16 levelInRow, int currentReward) {
			return (int)(currentReward * 0.1f * levelInRow);
		}

        private static float GetBonus(int levelInRow) {
		    float result = 1.0f;
            if(levelInRow > 1) {
		        result += 0.1f*levelInRow;
            }
		    return result;
		}

	    public static LevelProgressType FromLevelProgress() {
			return LevelProgressType.Desert4;
		}
	}
}
