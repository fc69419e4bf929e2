/*
 * Crystal cost of reviving doubles with each revive from a base of 3: GetFunds(index) is
 * 3·2^index, and GetSumFunds(n) is the total of the first n revives.
 */
using Common.Models;
using Common.Types;
using Obravel.Storage;

namespace Common.Helpers
{
    public class ReviveHelper
    {
        const int ReviveStartValue = 3;

        public static Funds GetFunds(int index)
        {
            var crystal = ReviveStartValue * ( 1 << index);
            return new Funds(0, crystal, 0);
        }

	    public static Funds GetSumFunds(int reviveCount)
	    {
            // The geometric sum 3·(2^n − 1) equals GetFunds(0..n−1) added up, e.g. n = 3 gives 3 +
            // 6 + 12 = 21.
            var crystal = ReviveStartValue * ((1 << reviveCount) - 1);
            return new Funds(0, crystal, 0);
	    }
    }
}
