/*
 * Pairs a base item id with a level, parsed from "id,level" text or given directly. The level text
 * is either a plain integer or a "levelCode;countCode;unidentifiedCode" triple that CraftHelper
 * folds into one level value. ToString writes the folded number back.
 */
using System;
using Common.Helpers;
using Obravel.ByteParser;

namespace Common.Types
{
    public struct BaseItemIdLevel
    {
        public BaseItemIdLevel(string str)
            : this()
        {
            // Empty entries are dropped, so "12,,3" still yields id 12 and level text "3". Fewer
            // than two entries throws.
            var retValue = str.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Set(retValue[0], retValue[1]);
        }

        public BaseItemIdLevel(string baseItemIdStr, string levelOrCountStr)
            : this()
        {
            Set(baseItemIdStr, levelOrCountStr);
        }

        public BaseItemIdLevel(int baseItemId, int level)
            : this()
        {
            BaseItemId = baseItemId;
            Level = level;
        }

        public int BaseItemId { get; private set; }

        public int Level { get; private set; }

        private void Set(string baseItemIdStr, string levelOrCountStr)
        {
            BaseItemId = int.Parse(baseItemIdStr);
            Level = StringToLevelOrCount(levelOrCountStr);
        }

        public override string ToString()
        {
            return $"{BaseItemId},{Level}";
        }

        private static int StringToLevelOrCount(string levelOrCountStr)
        {
            int level;
            // Legacy format level = levelCode + countCode
            if (!string.IsNullOrEmpty(levelOrCountStr) && !levelOrCountStr.Contains(";"))
            {
                level = int.Parse(levelOrCountStr);
            }
            else // New format level = levelCode;countCode;unidentifiedCode
            {
                // Null and empty text also land here: "" splits into one empty part, so all three
                // codes take their defaults. "3;2" gives level code 3, count code 2 and
                // unidentified code 0. A malformed part falls back to its default instead of
                // throwing as the plain integer branch does.
                var parts = (levelOrCountStr ?? "").Split(';');

                int iLevelCode;
                if (parts.Length == 0 || string.IsNullOrEmpty(parts[0]) || !int.TryParse(parts[0], out iLevelCode))
                    iLevelCode = 5;  //by default unique :)

                int iCountCode;
                if (parts.Length < 2 || string.IsNullOrEmpty(parts[1]) || !int.TryParse(parts[1], out iCountCode))
                    iCountCode = 0;

                int iUnidentifiedCode;
                if (parts.Length < 3 || string.IsNullOrEmpty(parts[2]) || !int.TryParse(parts[2], out iUnidentifiedCode))
                    iUnidentifiedCode = 0;

                CraftHelper.CraftParamsToItemLevel(iCountCode, iUnidentifiedCode, iLevelCode, out level);
            }
            return level;
        }
    }
}
