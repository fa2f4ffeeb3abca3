namespace MMO.DbProxy.StaticData
{
    /// <summary>
    /// The numbering starts at 1, so the default value 0 names no weapon type.
    /// </summary>
    public enum EWeaponType
    {
        /// <summary>
        /// Обычное энергетическое оружие
        /// </summary>
        SIMPLE = 1,

        /// <summary>
        /// Полуавтоматическое режим пулемет
        /// </summary>
        VULCAN = 2,

        /// <summary>
        /// Самонаводящиеся ракеты (и ядерная), таргет блокируется кнопкой атаки и сбрасывается кнопкой факусировки
        /// </summary>
        GUIDED = 3,

        /// <summary>
        /// Пассивные снаряды, такие как миниганы самоходки
        /// </summary>
        PASSIVE = 4,

        /// <summary>
        /// Аптечка: только разовое применение
        /// </summary>
        SANIPACK = 5
    }

    /// <summary>
    /// AUTO2 comes after ITEM, so the two auto slots do not have adjacent numbers.
    /// </summary>
    public enum EWeaponSlotType
    {
        AUTO1 = 0,     //основное оружие
        PISTOL = 1,    //пистоль
        MELEE = 2,     //мили
        GRENADE = 3,   //гранаты
        ARMOR_HEAD = 4,//броня головы
        ARMOR_BODY = 5,//броня корпуса
        ITEM = 6,      //предмет
        AUTO2 = 7,     //доп оружие для самоходки
    }

    /// <summary>
    /// The numbering starts at 1, so 0 names no interactor.
    /// </summary>
    public enum EInteractorTypes
    {
        APPLY_DAMAGE = 1,   //Коллбэк добавление хп на N хп, применимо к снарядам урон/хил
        SHIELD = 2,         //Установка флага щита
        SPEED = 3,          //Коллбэк скорости атакующего
        ADD_HP = 4,         //Установка хп объекта которому назначена абилка, применимо для стимов
        REVIVE_OBJ = 5,     //Воскрешение объекта которому назначена абилка, применимо для стимов
        DAMAGE_MULT = 6,    //Коллбэк урона атакующего
        MASS_HEAL = 7,      //Хил в зоне попавания снаряда
        BURNING = 8,        //Горение отряда
        ROOT = 9,           //Контузия, мернет на 2 секунды суперсенсор и морозит юнитов
        JUMP = 10,          //Прыжок на точку попадания снаряда
        MODULE_REPAIR = 11, //Ремонт модуля подбора айтема
        MULT_RELOAD_TIME = 12,  //Множитель перезарядки
        ADD_MAX_HP = 13,        //Увеличение mhp на абилку
        ADD_BODY_ARMOR = 14,    //Броня корпуса +
        ADD_HEAD_ARMOR = 15,    //Броня головы +
        AIR_DROP = 16,          //Исчезнавение и появление юнита на указанной точке в видимости
    }

    public enum EChunks
    {
        HEAD = 1,
        BODY = 2
    }

    /// <summary>
    /// COMMON is 0, so an unset grade reads as COMMON.
    /// </summary>
    public enum EItemGrade
    {
        COMMON = 0,
        RARE = 1,
        EPIC = 2
    }

    /// <summary>
    /// The numbering starts at 1, so 0 names no bullet type.
    /// </summary>
    public enum EBulletType
    {
        SIMPLE = 1,  //обычный, простой снаряд
        MINE = 2,    //мина (главный снаряд создает дочерний который сейчас сделан в виде костыля(see code))
        RAY = 3      //луч, применяется только при "atack-pos" команде
    }

    /// <summary>
    /// LINE is 0, so an unset trajectory reads as LINE.
    /// </summary>
    public enum EBulletTrajectory
    {
        LINE = 0,            //линейное направление от источника к цели
        HOMING_MISSILES = 1, //самонаводящиеся, меняют свое направление при движении к цели
        NUKE_MISSLE = 2,     //ядерная, задает новую цель
        MORTA = 3
    }

    /// <summary>
    /// This is an enum member, so it needs a cast to int before it can be compared with a weapon
    /// id.
    /// </summary>
    public enum EConst
    {
        DEFAULT_WEAPON_ID = 16,
    }
}
