/*
 * Loads word lists from Resources text assets into lowercase hash sets. Nicknames are checked by
 * exact case-insensitive match against one set, and chat messages have any substring found in the
 * other set masked with asterisks. Both sets share one minimum and one maximum line length, which
 * bound the substring search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Obravel.Common;
using Obravel.Logger;

public static class Autobanning {

    static HashSet<string> bannedHashes = new HashSet<string>();
    static HashSet<string> prohibitedIDsHashes = new HashSet<string>();
    /// <summary>
    /// Updated by both lists' non-empty lines. With nothing loaded, max stays 0, and CheckIsValid
    /// returns input unchanged.
    /// </summary>
    static int maxBannedLength = 0;
    static int minBannedLength = 100;

    static public string BanningListFile
    {
        get
        {
            return Application.dataPath + "/Localization/Autoban/Resources/AllBannedWords.txt";
        }
    }

    static public string ProhibitedIDsFile {
        get {
            return Application.dataPath + "/Localization/Autoban/Resources/AllProhibitedIDs.txt";
        }
    }

    static string GetFileText(string file)
    {
        // Loads by name from any Resources folder, so callers pass names without path or
        // extension.
        var asset = (TextAsset)Resources.Load(file, typeof(TextAsset));
        return asset.text;
    }

    public static void LoadProhibitedIDs() {
        FillHashSetFromFile(prohibitedIDsHashes, "AllProhibitedIDs");
    }

    public static void LoadBannedWords() {
        FillHashSetFromFile(bannedHashes, "AllBannedWords");
    }

    /// <summary>
    /// Lengths are measured before lowercasing. On an exception, lines already added stay in the
    /// set.
    /// </summary>
    static void FillHashSetFromFile(HashSet<string> hashSet, string file) {
        try {
            string bannedWordsText = GetFileText(file);
            using(StringReader sr = new StringReader(bannedWordsText)) {
                string item;
                while((item = sr.ReadLine()) != null) {
                    if(item.Length == 0)
                        continue;
                    if(item.Length > maxBannedLength)
                        maxBannedLength = item.Length;
                    if(item.Length < minBannedLength)
                        minBannedLength = item.Length;
                    hashSet.Add(item.ToLower());
                }
            }
        } catch(Exception e) {
            Log.e("Failed to load banned words");
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Exact match of the whole nickname only, ignoring case; banned parts inside a longer name
    /// pass.
    /// </summary>
    public static bool IsNicknameValid(string input) {
        return !CheckWordIsBanned(input, prohibitedIDsHashes);
    }

    public static string FilterMessage(string input) {
        return CheckIsValid(input, bannedHashes).filteredString;
    }

    static bool CheckWordIsBanned(string word, HashSet<string> hashset) {
        return hashset.Contains(word.ToLower());
    }

    static FilteringResult CheckIsValid(string input, HashSet<string> hashset) {
        if(minBannedLength < 1 || maxBannedLength < 1)
            return new FilteringResult(input, true);

        bool isAcceptable = true;
        double time = CustomDate.RealNow;

        var filteredString = new StringBuilder(input);

        for(int i = 0; i < input.Length; i++) {
            // Tries the longest candidate first: with lengths 3–5, position 0 of "abcdef" checks
            // "abcde", then "abcd", then "abc".
            for(int itemLength = Mathf.Min(maxBannedLength, input.Length - i); itemLength >= minBannedLength; itemLength--) {
                if(hashset.Contains(input.Substring(i, itemLength).ToLower())) {
                    isAcceptable = false;
                    for(int asteriskReplaceAt = i; asteriskReplaceAt < i + itemLength; asteriskReplaceAt++) {
                        filteredString[asteriskReplaceAt] = '*';
                    }
                    // With the loop's own increment, scanning resumes just after the masked match.
                    i += itemLength - 1;
                    break;
                }
            }
        }

        Log.i("Checking time = " + (CustomDate.RealNow - time));

        return new FilteringResult(filteredString.ToString(), isAcceptable);
    }

    private class FilteringResult {
        public string filteredString;
        public bool isAcceptable;

        public FilteringResult(string filteredStr, bool acceptable) {
            filteredString = filteredStr;
            isAcceptable = acceptable;
        }
    }
}
