// The scene "SingleArena" as its scene file would set it up: the places where the defender party stands
// (SingleArenaGameManager.enemyPos, a serialized field the scene fills), the heroes' abilities, the floor that a
// tap finds, the tap marker and the main camera that follows the hero.
using System.Reflection;
using UnityEngine;

public class SingleArenaSceneLayout : MonoBehaviour
{
    void Awake()
    {
        SingleArenaGameManager manager = (SingleArenaGameManager)FindObjectOfType(typeof(SingleArenaGameManager));
        if (manager == null) return;
        var positions = new Transform[3];
        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = new GameObject("EnemyPosition" + i).transform;
            positions[i].position = new Vector3(10 + 2 * i, 0, 4);
        }
        typeof(SingleArenaGameManager).GetField("enemyPos", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, positions);
        LevelLayout.HeroSpecials();
        // the arena's floor, on the ground layer (8) that a tap finds, and the markers a tap leaves
        OnlineSceneLayout.Ground(Vector3.zero, 40);
        // the main camera follows the hero
        LevelLayout.FollowCamera();
    }
}

// What the prefabs of the arena, rating, event and guard screens hold beside their scripts (a script of the
// scenes that open these screens): a list row's stats, price and reward labels (labels that show emoticons) and
// its sizes (NGUI 2.x sizes a widget by its scale: a row's background sprite is 560 pixels wide, its name label's
// font 22 pixels high, as ArenaDefItem, RatingItem and EventStandingItem fit a party name into the part of the
// row it may take); the rating list's period tabs (today's rating first, then all time), the arena's tabs (its
// fights first, then its event); the event details' rows of standings and prizes (prefabs of their own); the guard screen's three info blocks (right, left, middle: name,
// level, cost labels) and the change buttons of the first and second place (OpenGuardArenaButton 0 and 1; the
// leader in the middle stays); the defender choice's hero row with its picture of a friend's profile.
public class ArenaScreensLayout : MonoBehaviour
{
    void Awake()
    {
        ArenaDefItem arenaRow = Prefab<ArenaDefenderList>("ArenaDefenderList").itemPrefab.GetComponent<ArenaDefItem>();
        SizeRow(arenaRow.background, arenaRow.nameLabel);
        if (arenaRow.statsLabel == null) arenaRow.statsLabel = EmoticonsLabel(arenaRow, "statsLabel");
        if (arenaRow._priceLabel == null) arenaRow._priceLabel = EmoticonsLabel(arenaRow, "priceLabel");
        RatingItem ratingRow = Prefab<RatingController>("RatingList").itemPrefab.GetComponent<RatingItem>();
        SizeRow(ratingRow.background, ratingRow.nameLabel);
        if (ratingRow.statsLabel == null) ratingRow.statsLabel = EmoticonsLabel(ratingRow, "statsLabel");
        foreach (RatingFilter filter in Prefab<RatingController>("RatingList").GetComponentsInChildren<RatingFilter>(true))
        {
            UICheckbox tab = filter.GetComponent<UICheckbox>();
            tab.radioButtonRoot = filter.transform.parent;
            filter.period = filter.name == "AllTimeFilter" ? RatingController.RatingPeriod.AllTime : RatingController.RatingPeriod.Daily;
            tab.startsChecked = filter.period == RatingController.RatingPeriod.Daily;
        }
        GuardArenaScreen guard = Prefab<GuardArenaScreen>("GuardAreanaHolder");
        GuardArenaScreen.StatsBlock[] blocks = { guard.rightBlock, guard.leftBlock, guard.centerBlock };
        for (int i = 0; i < blocks.Length && blocks[i].name == null; i++)
        {
            blocks[i].name = Label(guard, "nameLabel" + i);
            blocks[i].level = Label(guard, "levelLabel" + i);
            blocks[i].cost = Label(guard, "costLabel" + i);
        }
        var buttons = guard.GetComponentsInChildren<OpenGuardArenaButton>(true);
        if (buttons.Length == 0)
        {
            buttons = new[] { Child(guard, "changeHeroButton0").AddComponent<OpenGuardArenaButton>(), Child(guard, "changeHeroButton1").AddComponent<OpenGuardArenaButton>() };
            buttons[1].index = 1;
        }
        typeof(GuardArenaScreen).GetField("_buttons", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(guard, buttons);
        foreach (ArenaFilter filter in Prefab<ArenaDefenderList>("ArenaDefenderList").GetComponentsInChildren<ArenaFilter>(true))
        {
            UICheckbox tab = filter.GetComponent<UICheckbox>();
            tab.radioButtonRoot = filter.transform.parent;
            filter.period = filter.name == "EventTab" ? ArenaDefenderList.TapId.EventDatail : ArenaDefenderList.TapId.Battle;
            tab.startsChecked = filter.period == ArenaDefenderList.TapId.Battle;
        }
        EventStandingItem standingRow = Prefab<EventStandingItem>("EventStandingItem");
        SizeRow(standingRow.background, standingRow.userLabel);
        if (standingRow.rewardLabel == null) standingRow.rewardLabel = EmoticonsLabel(standingRow, "rewardLabel");
        EventPrizeItem prizeRow = Prefab<EventPrizeItem>("EventPrizeItem");
        if (prizeRow.valueLabel == null) prizeRow.valueLabel = EmoticonsLabel(prizeRow, "valueLabel");
        EventDetails arenaEvent = Prefab<ArenaDefenderList>("ArenaDefenderList").GetComponentsInChildren<EventDetails>(true)[0];
        arenaEvent.gameObject.SetActive(false);
        foreach (EventDetails details in new[] { Prefab<EventDetails>("EventDetails"), arenaEvent })
        {
            details.standingTable.itemPrefab = standingRow.gameObject;
            details.prizesBlock.itemPrefab = prizeRow.gameObject;
        }
        HeroListItem heroRow = Prefab<DefendPartyScreen>("ChooseDefendParty").heroItemPrefab.GetComponent<HeroListItem>();
        if (heroRow.facebookProfileIcon == null) heroRow.facebookProfileIcon = Child(heroRow, "facebookProfileIcon").AddComponent<WebTexture>();
    }

    static T Prefab<T>(string name) where T : Component
    {
        return ((GameObject)Resources.Load(name, typeof(GameObject))).GetComponent<T>();
    }

    static void SizeRow(UISprite background, UILabel name)
    {
        background.transform.localScale = new Vector3(560, 80, 1);
        name.transform.localScale = new Vector3(22, 22, 1);
    }

    static GameObject Child(Component owner, string name)
    {
        GameObject child = NGUITools.AddChild(owner.gameObject);
        child.name = name;
        return child;
    }

    static UILabel Label(Component owner, string name)
    {
        return Child(owner, name).AddComponent<UILabel>();
    }

    static EmoticonsLabel EmoticonsLabel(Component row, string name)
    {
        return Label(row, name).gameObject.AddComponent<EmoticonsLabel>();
    }
}
