/*
 * Maintains a leaderboard held as a byte array. N user ids come first as 8-byte longs, followed by
 * N int scores, so N entries take 12·N bytes in native byte order. UpdateRating decodes the old
 * rating, sorts the updates by descending score and merges the two lists. Old entries for users
 * present in the updates are dropped, so those users keep only the new score. The merge relies on
 * the old rating already being in descending order, which its output keeps for the next call.
 */
using System;
using System.Collections.Generic;

using Common.Models.StorageModels;
using Common.Types;
using UnityEngine;
using Obravel.Common;
using Obravel.Storage;

namespace Common.Helpers
{
    public static class RatingHelper
    {

        private static List<KeyValuePair<long, int>> FromBytesToKeyValuePairs(byte[] bytes)
        {
            // A wrong size is only logged; integer division drops the excess, so 26 bytes read as
            // 2 entries with keys in bytes 0–15, scores in 16–23, and bytes 24–25 ignored.
            if (bytes.Length%12 != 0)
            {
                Debug.Log("FromBytesToKeyValuePairs error: wrong size - bytes.Length: " + bytes.Length);
            }
            var pairs = new List<KeyValuePair<long, int>>();
            var keys = new long[bytes.Length/12];
            var values = new int[bytes.Length/12];
            Buffer.BlockCopy(bytes, 0, keys, 0, bytes.Length/12*8);
            Buffer.BlockCopy(bytes, bytes.Length/12*8, values, 0, bytes.Length/12*4);

            for (int i = 0; i < keys.Length; i++)
            {
                pairs.Add(new KeyValuePair<long, int>(keys[i], values[i]));
            }
            return pairs;
        }

        private static byte[] FromKeyValuePairsToBytes(List<KeyValuePair<long, int>> pairs)
        {
            // For 3 pairs this gives 36 bytes: keys fill bytes 0–23 and scores bytes 24–35.
            var bytes = new byte[pairs.Count*12];
            var keys = new long[pairs.Count];
            var values = new int[pairs.Count];
            for (int i = 0; i < pairs.Count; i++)
            {
                keys[i] = pairs[i].Key;
                values[i] = pairs[i].Value;
            }
            Buffer.BlockCopy(keys, 0, bytes, 0, pairs.Count*8);
            Buffer.BlockCopy(values, 0, bytes, pairs.Count*8, pairs.Count*4);

            return bytes;
        }

        /// <param name="updateInfo">
        /// Содержит количество очков за уровни, которые игрок прошел
        /// </param>
        public static byte[] UpdateRating(List<KeyValuePair<long, int>> updateInfo, byte[] oldRating)
        {
            // Collects the ids being updated so their old entries can be skipped wherever they
            // appear in the old rating.
            var updatedUsers = new HashSet<long>();
            foreach (KeyValuePair<long, int> pair in updateInfo)
            {
                updatedUsers.Add(pair.Key);
            }

            var pairsFromString = FromBytesToKeyValuePairs(oldRating);
            // Sorts the caller's list in place into descending score order, which the merge below
            // requires.
            updateInfo.Sort(delegate(KeyValuePair<long, int> x, KeyValuePair<long, int> y) { return y.Value - x.Value; });
            var newArray = new List<KeyValuePair<long, int>>(updateInfo.Count + oldRating.Length/12);
            int i = 0;
            int j = 0;
            while (i < pairsFromString.Count || j < updateInfo.Count)
            {
                if (i < pairsFromString.Count && j < updateInfo.Count)
                {
                    // The strict comparison puts an update first on equal scores, e.g. an old 50
                    // and a new 50 emit the new entry first.
                    if (pairsFromString[i].Value > updateInfo[j].Value)
                    {
                        // An old entry of an updated user is dropped even when its score was
                        // higher than the new one.
                        if (!updatedUsers.Contains(pairsFromString[i].Key))
                            newArray.Add(pairsFromString[i]);

                        i ++;
                    }
                    else
                    {
                        newArray.Add(updateInfo[j]);
                        j ++;
                    }
                }
                else
                {
                    // Once one list is exhausted the rest of the other is copied, still skipping
                    // old entries of updated users.
                    if (i < pairsFromString.Count)
                    {
                        if (!updatedUsers.Contains(pairsFromString[i].Key))
                            newArray.Add(pairsFromString[i]);
                        i ++;
                    }
                    else
                    {
                        newArray.Add(updateInfo[j]);
                        j ++;
                    }
                }

            }
            return FromKeyValuePairsToBytes(newArray);
        }
    }
}
