namespace Common.Types
{
    public enum AchievementId : byte
    {
        //Дракоборец
        NotStudent = 1,
        //Убийца монстров
        MonsterKiller = 2,
        //Гений одиночества
        MasterOfSingle = 3,

        //Подземелий не существует
        DungeonKeeper = 4,
        //Битва за башню
        FightForTower = 5,

        //Братство леса
        ForestBrotherhood = 6,
        //Снег и клыки
        SnowAndFangs = 7,
        //Перевернутое подземелье
        DungeonKeeper2 = 8,
        //На фронте без перемен
        FightForTower2 = 9,
        //Дантист 
        Dentist = 10,
        //Рейнджер
        Ranger = 11,
        //Славный боец
        GloriousFighter = 12, 
        //Король песка
        KingOfSand = 13,
        //Щит королевства
        ShieldOfKingdom = 14,
        //Следопыт
        PathFinder = 15,
        //Тёмный рыцарь
        TheDarkKnight = 16,
        //Приключение уже близко
        AdvetureIsComin = 17,
        //Берсерк
        Berserker = 18,
        //Знак Дракона
        TheSignOfDragon = 19,
        //Легендарный герой
        LegendaryHero = 20
    }
}
