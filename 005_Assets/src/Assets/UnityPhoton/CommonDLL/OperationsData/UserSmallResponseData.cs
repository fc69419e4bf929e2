/*
 * Carries a player's name with the level and type of their highest hero, packed into a three-key
 * dictionary and read back from the same keys.
 */
using System.Collections.Generic;
using Common;


public class UserSmallResponseData
    {
        public UserSmallResponseData() { }

        public string PartyName { get; set; }
        public int MaxHeroLevel { get; set; }
        public byte MaxHeroType { get; set; }

        public Dictionary<byte, object> Serialize()
        {
            var dict = new Dictionary<byte, object>();

            dict[(byte)ParameterCode.AccountName] = PartyName;
            // The level travels under the ItemLevelOrCount key and the type under Type, reusing
            // general keys, so Deserialize must read those same ones.
            dict[(byte)ParameterCode.ItemLevelOrCount] = MaxHeroLevel;
            dict[(byte)ParameterCode.Type] = MaxHeroType;

            return dict;
        }

        public static UserSmallResponseData Deserialize(object value)
        {
            Dictionary<byte, object> dictionary = (Dictionary<byte, object>)value;

            var data = new UserSmallResponseData
            {
                PartyName = (string)dictionary[(byte)ParameterCode.AccountName],
                MaxHeroLevel = (int)dictionary[(byte)ParameterCode.ItemLevelOrCount],
                MaxHeroType = (byte)dictionary[(byte)ParameterCode.Type],
            };

            return data;
        }
    }
