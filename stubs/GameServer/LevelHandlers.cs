// Game server stand-in: the single-player missions. FinishLevel (188) takes the mission's loot: the gold and
// crystals picked up (less the crystals of the revives), one item for each mystery bag, the finished mission
// number (AccountLevelProgress), the potions drunk, the leader's experience and the party's share of it, and a new finish-level code; SocialShare (152) pays the share bonus of the last
// finished mission; UseItem (189) uses up a potion (-10 health, -20 mana) or one of an item (a scroll); Cheat (173)
// sets the finished mission (unless -1) and adds experience to the leader. A hero's new level opens the ability the game's helper
// names (AbilityHelper), and the next-level quests reached are done (both answers send them as UpdatedQuests).
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Operations;
using Common.Types;

namespace GameServerStandIn
{
    public static partial class GameServer
    {
        // The crystals a shared mission result pays (FinishLevel answers it as SocialShareBonus).
        public const int SocialShareBonusCrystals = 1;

        static readonly bool levelHandlers = RegisterLevelHandlers();
        static readonly Random levelRandom = new Random();
        static int pendingShareBonus;

        static bool RegisterLevelHandlers()
        {
            Register((byte)CustomOperationCode.FinishLevel, p =>
            {
                short levelId = Convert.ToInt16(p[(byte)CustomParameterCode.LevelProgress]);
                int gold = Convert.ToInt32(p[(byte)CustomParameterCode.Gold]);
                int crystal = p.ContainsKey((byte)CustomParameterCode.Crystal) ? Convert.ToInt32(p[(byte)CustomParameterCode.Crystal]) : 0;
                int bags = Convert.ToInt32(p[(byte)CustomParameterCode.Bags]);
                int bronzeBags = p.ContainsKey((byte)CustomParameterCode.BronzeBags) ? Convert.ToInt32(p[(byte)CustomParameterCode.BronzeBags]) : 0;
                int reviveCount = Convert.ToInt32(p[(byte)CustomParameterCode.ReviveCount]);
                bool completed = Convert.ToBoolean(p[(byte)CustomParameterCode.IsCompleted]);

                int reviveCrystals = ReviveHelper.GetSumFunds(reviveCount).Crystal;
                AccountFunds = AccountFunds + new Funds(gold, crystal, 0) - new Funds(0, reviveCrystals, 0);
                // the potions drunk in the mission (UsedItems: -10 health, -20 mana)
                foreach (object used in (System.Collections.IEnumerable)p[(byte)CustomParameterCode.ListOfItem] ?? new long[0])
                {
                    if (Convert.ToInt64(used) == -10L && AccountHealthPotions > 0) AccountHealthPotions--;
                    if (Convert.ToInt64(used) == -20L && AccountManaPotions > 0) AccountManaPotions--;
                }

                List<Dictionary<byte, object>> items = new List<Dictionary<byte, object>>();
                for (int i = 0; i < bags + bronzeBags; i++)
                {
                    ServerItem item = BagItem();
                    if (item != null) items.Add(item.ToRow());
                }

                // the leader's experience for the killed mobs, by the game's rules (the client has shown it already)
                ServerHero leader = AccountHeroes.Find(h => h.Id == AccountLeaderId);
                if (completed && leader != null && p[(byte)CustomParameterCode.MobsKill] is System.Collections.IDictionary)
                {
                    Dictionary<MobTypeLevel, ushort> mobs = new Dictionary<MobTypeLevel, ushort>();
                    foreach (System.Collections.DictionaryEntry m in (System.Collections.IDictionary)p[(byte)CustomParameterCode.MobsKill])
                        mobs[new MobTypeLevel(Convert.ToInt16(m.Key))] = Convert.ToUInt16(m.Value);
                    int exp = FinishLevelHelper.GetFullExp(mobs, (byte)ExpHelper.Calc(leader.Exp).level, levelId > AccountLevelProgress,
                        (LevelProgressType)levelId, false, p.ContainsKey((byte)CustomParameterCode.IsSolo) && Convert.ToBoolean(p[(byte)CustomParameterCode.IsSolo]));
                    AddExp(leader, exp);
                    // the party's share, for each of the party's heroes that did not fall (KilledHeroIds)
                    long[] killed = p.ContainsKey((byte)CustomParameterCode.Heroes) && p[(byte)CustomParameterCode.Heroes] is long[] ? (long[])p[(byte)CustomParameterCode.Heroes] : new long[0];
                    foreach (ServerHero buddy in AccountHeroes.Where(h => PartyOf(leader).Contains(h.Id) && !killed.Contains(h.Id)))
                        AddExp(buddy, FinishLevelHelper.GetPartyExp(exp));
                }
                if (completed && levelId > AccountLevelProgress) AccountLevelProgress = levelId;
                CountIntoEvents(GameEventType.Mob, Kills(p), false);
                pendingShareBonus = completed ? SocialShareBonusCrystals : 0;

                Dictionary<byte, object> response = new Dictionary<byte, object>
                {
                    { (byte)CustomParameterCode.ListOfItem, items },
                    { (byte)CustomParameterCode.SocialShareBonus, pendingShareBonus },
                    { (byte)CustomParameterCode.FinishLevelCode, (byte)levelRandom.Next(1, 256) },
                };
                // the client adds the looted funds itself (ReadFinishLevelResponce -> OnMissionFinished): the change it is
                // told is only the revives' price, which it kept apart until now (LevelProgress.GetLocalCrystal)
                if (reviveCrystals != 0) response[(byte)CustomParameterCode.ChangeCrystal] = -reviveCrystals;
                return NextLevelReached(response);
            });

            Register((byte)CustomOperationCode.SocialShare, p =>
            {
                Dictionary<byte, object> response = new Dictionary<byte, object>();
                if (pendingShareBonus > 0)
                {
                    AccountFunds = AccountFunds + new Funds(0, pendingShareBonus, 0);
                    response[(byte)CustomParameterCode.ChangeCrystal] = pendingShareBonus;
                    pendingShareBonus = 0;
                }
                return response;
            });

            Register((byte)CustomOperationCode.UseItem, p =>
            {
                long itemId = Convert.ToInt64(p[(byte)CustomParameterCode.ItemId]);
                if (itemId == -10L || itemId == -20L)
                {
                    if ((itemId == -10L ? AccountHealthPotions : AccountManaPotions) < 1)
                        throw new OperationError((short)CustomErrorCode.OperationInvalid, "no potion left");
                    if (itemId == -10L) AccountHealthPotions--; else AccountManaPotions--;
                }
                else if (itemId > 0)
                {
                    ServerItem item = Items.Find(i => i.Id == itemId);
                    if (item == null)
                        throw new OperationError((short)CustomErrorCode.OperationInvalid, "no item " + itemId);
                    if (item.Level > 1) item.Level--;
                    else Items.Remove(item);
                }
                return new Dictionary<byte, object>();
            });

            Register((byte)CustomOperationCode.Cheat, p =>
            {
                // the pause menu's cheat sends -1 for the finished mission it leaves as it is
                if (p.ContainsKey((byte)CustomParameterCode.LevelProgress) && p[(byte)CustomParameterCode.LevelProgress] != null && Convert.ToInt32(p[(byte)CustomParameterCode.LevelProgress]) >= 0) AccountLevelProgress = Convert.ToInt32(p[(byte)CustomParameterCode.LevelProgress]);
                if (p.ContainsKey((byte)CustomParameterCode.Experience) && p[(byte)CustomParameterCode.Experience] != null)
                {
                    ServerHero leader = AccountHeroes.Find(h => h.Id == AccountLeaderId);
                    if (leader != null) AddExp(leader, Convert.ToInt32(p[(byte)CustomParameterCode.Experience]));
                }
                return NextLevelReached(new Dictionary<byte, object>());
            });
            return true;
        }

        // A hero's experience grows; a new level opens the ability the game's helper names for it, if still locked.
        static void AddExp(ServerHero hero, int exp)
        {
            int level = ExpHelper.Calc(hero.Exp).level;
            hero.Exp += exp;
            int newLevel = ExpHelper.Calc(hero.Exp).level;
            if (newLevel == level) return;
            AbilityType? ability = AbilityHelper.GetAbilityTypeForUnlockByLevel(newLevel);
            if (!ability.HasValue) return;
            long digit = SkillDigit((byte)ability.Value);
            if (hero.Skills / digit % 100 == AbilityHelper.LockAbilityValue)
                hero.Skills += digit;
        }

        // The place of an ability's two digits in a hero's Skills (HeroData: the first ability the lowest).
        static long SkillDigit(byte skill)
        {
            return skill == 0 ? 1 : skill == 1 ? 100 : 10000;
        }

        // What a mystery bag holds: one item of the game's item table, for the account's hero.
        static ServerItem BagItem()
        {
            List<BaseItemRow> rows = BaseItems.Values.Where(r => r.Type == AccountHeroType || r.Type == HeroType.Any).ToList();
            if (rows.Count == 0) rows = BaseItems.Values.ToList();
            if (rows.Count == 0) return null;
            return AddItem(AccountHeroType, rows[levelRandom.Next(rows.Count)].Id);
        }
    }
}
