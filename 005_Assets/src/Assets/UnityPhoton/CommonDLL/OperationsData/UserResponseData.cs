/*
 * Carries the account summary exchanged with the server: id, name, progress, currencies, potion
 * counts, promotion and quest values, tower and dungeon data, hero id and a sync flag. Serialize
 * writes every one of the seventeen properties. Deserialize requires fourteen of them and treats
 * Teeth, DailyPromotions and DungeonInfo as optional.
 */
using System.Collections.Generic;
using Common;

public class UserResponseData
    {
        public UserResponseData() { }

        public long Id { get; set; }
        public string PartyName { get; set; }
        public int LevelProgress { get; set; }
        public int Reputation { get; set; }
        public int Teeth { get; set; }
        public int Gold { get; set; }
        public int Crystal { get; set; }
        public int HealthPotionCount { get; set; }
        public int ManaPotionCount { get; set; }
        public long Promotions { get; set; }
        public long DailyPromotions { get; set; }
        public long LocalQuests { get; set; }
        public int TowerInfo { get; set; }
        public byte[] DungeonInfo { get; set; }
        public long HeroId { get; set; }
        public byte MagicBoxCount { get; set; }
        public bool IsSyncClientLog { get; set; }

        public Dictionary<byte, object> Serialize()
        {
            var dict = new Dictionary<byte, object>();

            // The keys written here must match the ones Deserialize reads, so a key changed on one
            // side breaks the round trip.
            dict[(byte)ParameterCode.AccountId] = Id;
            dict[(byte)ParameterCode.AccountName] = PartyName;
            dict[(byte)ParameterCode.LevelProgress] = this.LevelProgress;
            dict[(byte)ParameterCode.Reputation] = Reputation;
            dict[(byte)ParameterCode.Gold] = Gold;
            dict[(byte)ParameterCode.Cristals] = Crystal;
            dict[(byte)ParameterCode.HealthPotionCount] = HealthPotionCount;
            dict[(byte)ParameterCode.ManaPotionCount] = ManaPotionCount;
            dict[(byte)ParameterCode.Promotions] = Promotions;
            dict[(byte)ParameterCode.LocalQuests] = LocalQuests;
            dict[(byte)ParameterCode.HeroId] = HeroId;
            dict[(byte) ParameterCode.TowerInfo] = TowerInfo;
            dict[(byte) ParameterCode.MagicBoxCount] = MagicBoxCount;
            dict[(byte)ParameterCode.IsSyncClientLog] = IsSyncClientLog;

            dict[(byte)ParameterCode.Teeth] = Teeth;
            dict[(byte)ParameterCode.DailyPromotions] = DailyPromotions;
            // DungeonInfo is written even when null; Deserialize then finds the key, and casting
            // null to byte[] simply yields null.
            dict[(byte)ParameterCode.DungeonInfo] = DungeonInfo;
            return dict;
        }

        public static UserResponseData Deserialize(object value)
        {
            Dictionary<byte, object> dictionary = (Dictionary<byte, object>)value;

            // Each cast must match the boxed type exactly, for instance MagicBoxCount must arrive
            // as a byte and Promotions as a long, or an InvalidCastException is thrown. A missing
            // required key throws KeyNotFoundException.
            var data = new UserResponseData { 
                Id = (long)dictionary[(byte)ParameterCode.AccountId],
                PartyName = (string)dictionary[(byte)ParameterCode.AccountName],
                LevelProgress = (int)dictionary[(byte)ParameterCode.LevelProgress],
                Reputation = (int)dictionary[(byte)ParameterCode.Reputation],
                Gold = (int)dictionary[(byte)ParameterCode.Gold],
                Crystal = (int)dictionary[(byte)ParameterCode.Cristals],
                HealthPotionCount = (int)dictionary[(byte)ParameterCode.HealthPotionCount],
                ManaPotionCount = (int)dictionary[(byte)ParameterCode.ManaPotionCount],
                Promotions = (long)dictionary[(byte)ParameterCode.Promotions],
                LocalQuests = (long)dictionary[(byte)ParameterCode.LocalQuests],
                HeroId = (long)dictionary[(byte) ParameterCode.HeroId],
                TowerInfo = (int) dictionary[(byte) ParameterCode.TowerInfo],
                MagicBoxCount = (byte)dictionary[(byte) ParameterCode.MagicBoxCount],
                IsSyncClientLog = (bool)dictionary[(byte)ParameterCode.IsSyncClientLog],
            };

            object tmp;
            // When these keys are absent, Teeth and DailyPromotions stay 0 and DungeonInfo stays
            // null.
            if (dictionary.TryGetValue((byte) ParameterCode.Teeth, out tmp))
                data.Teeth = (int) tmp;
            if (dictionary.TryGetValue((byte)ParameterCode.DailyPromotions, out tmp))
                data.DailyPromotions = (long)tmp;
            if(dictionary.TryGetValue((byte) ParameterCode.DungeonInfo, out tmp))
                 data.DungeonInfo = (byte[]) tmp;
            return data;
        }
    }
