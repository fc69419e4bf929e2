/*
 * Converts heroes between server parameter tables and this plain class, in two forms. The full
 * form carries id, owner, name, type, experience, party, skills and a list of item dictionaries.
 * The low form drops the id, party and skills and packs the equipped items into a three-entry int
 * array. Serialize and LowSerialize build these tables from a HeroView, and the matching
 * Deserialize and LowDeserialize read them back, so the keys and array positions in each pair must
 * stay in step.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Helpers;
using Common.Types;
using Obravel.Logger;

public class HeroResponseData
    {
        public HeroResponseData()
        {
        }

        public long Id { get; set; }
        public long UserId { get; set; }
        public string PartyName { get; set; }
        public byte Type { get; set; }
        public int Experience { get; set; }
        public long[] Party { get; set; }
        public long Skills { get; set; }
        public List<ItemResponseData> Inventory { get; set; }

        /// <summary>
        /// Takes a boxed Dictionary&lt;byte, object&gt;. The five core keys are required. Party,
        /// Skills and the item list are optional and, when absent, are left null, zero and null.
        /// </summary>
        public static HeroResponseData Deserialize(object value)
        {
            var dictionary = (Dictionary<byte, object>)value;

            var data = new HeroResponseData {
                Id = (long)dictionary[(byte)ParameterCode.Id],
                UserId = (long)dictionary[(byte)ParameterCode.AccountId],
                PartyName = (string)dictionary[(byte)ParameterCode.AccountName],
                Type = (byte)dictionary[(byte)ParameterCode.Type],
                Experience = (int)dictionary[(byte)ParameterCode.Exp]
            };

            object tmp;
            if (dictionary.TryGetValue((byte)ParameterCode.Party, out tmp))
            {
                data.Party = (long[])tmp;
            }

            if (dictionary.TryGetValue((byte)ParameterCode.Skills, out tmp))
            {
                data.Skills = (long)tmp;
            }

            if (dictionary.TryGetValue((byte)ParameterCode.HeroItemsList, out tmp))
            {
                data.Inventory = ItemResponseData.DeserializeMany(tmp);
            }

            return data;
        }

        /// <summary>
        /// Unlike the dictionary overload, a missing item list yields an empty list instead of
        /// null, and Skills is set to zero explicitly.
        /// </summary>
        public static HeroResponseData Deserialize(ExitGames.Client.Photon.Hashtable dictionary)
        {
            var data = new HeroResponseData
            {
                Id = (long)dictionary[(byte)ParameterCode.Id],
                UserId = (long)dictionary[(byte)ParameterCode.AccountId],
                PartyName = (string)dictionary[(byte)ParameterCode.AccountName],
                Type = (byte)dictionary[(byte)ParameterCode.Type],
                Experience = (int)dictionary[(byte)ParameterCode.Exp]
            };

            object tmp;

            if (dictionary.TryGetValue((byte)ParameterCode.Party, out tmp))
                data.Party = (long[])tmp;
            if (dictionary.TryGetValue((byte)ParameterCode.Skills, out tmp))
                data.Skills = (long)tmp;
            else
                data.Skills = 0;
            if (dictionary.TryGetValue((byte)ParameterCode.HeroItemsList, out tmp))
            {
                data.Inventory = ItemResponseData.DeserializeMany(tmp);
            }
            else
                data.Inventory = new List<ItemResponseData>();
            return data;
        }

        /// <summary>
        /// Id is not read and stays zero. The item array needs at least three entries: [7, 9, 0]
        /// gives two items, TypeId 7 in slot 2 and TypeId 9 in slot 1. A nonzero third entry adds
        /// an item in slot 11.
        /// </summary>
        public static HeroResponseData LowDeserialize(ExitGames.Client.Photon.Hashtable dictionary)
        {
            var data = new HeroResponseData
            {
                UserId = (long)dictionary[(byte)ParameterCode.AccountId],
                PartyName = (string)dictionary[(byte)ParameterCode.AccountName],
                Type = (byte)dictionary[(byte)ParameterCode.Type],
                Experience = (int)dictionary[(byte)ParameterCode.Exp]
            };

            object tmp;

            if (dictionary.TryGetValue((byte)ParameterCode.HeroItemsList, out tmp))
            {
                int[] itemTypes = (int[])tmp;
                ItemResponseData item1 = new ItemResponseData { Slot = 2, TypeId = itemTypes[0] };
                ItemResponseData item2 = new ItemResponseData { Slot = 1, TypeId = itemTypes[1] };
                ItemResponseData item3 = new ItemResponseData { Slot = 11, TypeId = itemTypes[2] };
                data.Inventory = new List<ItemResponseData>() { item1, item2 };
                if (itemTypes[2] != 0)
                    data.Inventory.Add(item3);
            }

            return data;
        }

        public static ExitGames.Client.Photon.Hashtable Serialize(HeroView data)
        {
            var table = new ExitGames.Client.Photon.Hashtable();

            table[(byte)ParameterCode.Id] = data.Id;
            table[(byte)ParameterCode.AccountId] = data.AccountId;
            table[(byte)ParameterCode.AccountName] = data.AccountName;
            table[(byte)ParameterCode.Type] = (byte)data.Type;
            table[(byte)ParameterCode.Exp] = data.Exp;
            // Only equipped items reach this list, because SerializeMany skips the rest, and the
            // ArrayList is turned into an object array here.
            table[(byte)ParameterCode.HeroItemsList] = ItemResponseData.SerializeMany(data.HeroInventory.Items).ToArray();
            // Skills and party are always written as zero and an empty array, not taken from the
            // view.
            table[(byte)ParameterCode.Skills] = 0L;
            table[(byte)ParameterCode.Party] = new long[0];

            return table;
        }

        public static ExitGames.Client.Photon.Hashtable LowSerialize(HeroView data)
        {
            var table = new ExitGames.Client.Photon.Hashtable();

            table[(byte)ParameterCode.AccountId] = data.AccountId;
            table[(byte)ParameterCode.AccountName] = data.AccountName;
            table[(byte)ParameterCode.Type] = (byte)data.Type;
            table[(byte)ParameterCode.Exp] = data.Exp;

            // Positions 0, 1 and 2 hold the armor, weapon and wings item ids. A slot with no
            // equipped item stays 0, and if two equipped items share a slot, the later one wins.
            int[] items = new int[3];
            foreach (var item in data.HeroInventory.Items)
            {
                if (!item.Equiped) continue;
                if (item.slot == EquippedSlotType.Armor)
                    items[0] = item.baseItemID;
                if (item.slot == EquippedSlotType.Weapon)
                    items[1] = item.baseItemID;
                if (item.slot == EquippedSlotType.Wings)
                    items[2] = item.baseItemID;
            }
            table[(byte)ParameterCode.HeroItemsList] = items;

            return table;
        }

        public override string ToString()
        {
            string temp = "[";
            // A party of {4, 5} prints as "[4,5,]", and a null party prints as "[]".
            for (int i = 0; Party != null && i < Party.Length; i++)
                temp += Party[i] + ",";
            temp += "]";

            return string.Format("Hero: Id={0}, userId={1}, partyName={2}, party={3}, type={4}, exp={5}, skills={6}", Id, UserId, PartyName, temp, Type, Experience, Skills);
        }
    }
