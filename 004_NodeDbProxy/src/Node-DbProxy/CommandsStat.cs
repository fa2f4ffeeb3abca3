using MMO.DbProxy.StaticData;
using StaticData.Upgrades;

namespace StaticData.Bonuses
{
    public enum EBonusType
    {
        LOW = 0,
        MEDIUM = 1,
        HIGHT = 2,
        EPIC = 3,
    }
}

namespace StaticData.Upgrades
{
    /// <summary>
    /// The numbers 0 to 4 must stay equal to those of EWeaponUpgradeType, because
    /// WeaponUpgradesInfo casts one type into the other to pick a column.
    /// </summary>
    public enum EUpgradeType : byte
    {
        Tower = 0,
        Cannon = 1,
        Armor = 2,
        Track = 3,
        Engine = 4,
        VIP = 5,   // no branch: asks for the upgrade running, if any
    }

    // A vehicle's upgrade branches: each level of one adds a tenth to a stat (the tower to the attack
    // speed, the cannon to the damage, the armor and the track to the hardness, the engine to the speed).
    // The level N upgrade costs N times the gold and takes N times the time of the first; finishing it now
    // costs money, N times as much
    public static class UpgradesInfo
    {
        private const int c_startPrice = 500;
        private const int c_endPrice = 10;
        private const int c_timeSeconds = 600;

        /// <summary>
        /// The Apply methods change the record in place, so applying the same level twice compounds
        /// it.
        /// </summary>
        public static void ApplyUpgradeTower(vehicle record, int level)
        {
            record.attackspeed.Value = AddLevels(record.attackspeed.Value, level);
        }

        public static void ApplyUpgradeGun(vehicle record, int level)
        {
            record.damage.Value = AddLevels(record.damage.Value, level);
        }

        public static void ApplyUpgradeArmor(vehicle record, int level)
        {
            record.hardness.Value = AddLevels(record.hardness.Value, level);
        }

        /// <summary>
        /// Armor and track both raise the hardness, so with both applied the factors multiply: 100
        /// with armor 1 and track 2 gives 110, then 132.
        /// </summary>
        public static void ApplyUpgradeTrack(vehicle record, int level)
        {
            record.hardness.Value = AddLevels(record.hardness.Value, level);
        }

        public static void ApplyUpgradeEngine(vehicle record, int level)
        {
            record.speed.Value = AddLevels(record.speed.Value, level);
        }

        /// <summary>
        /// Price and time grow with the level: level 3 costs 1500 gold, takes 1800 seconds and
        /// costs 30 money to finish now.
        /// </summary>
        public static int CalcStartPrice(int level, int vehicleId)
        {
            return c_startPrice * level;
        }

        public static int CalcEndPrice(int level, int vehicleId)
        {
            return c_endPrice * level;
        }

        public static int CalcTimeSeconds(int level, int vehicleId)
        {
            return c_timeSeconds * level;
        }

        private static int AddLevels(int value, int level)
        {
            // The cast truncates, so a small stat can gain nothing: 5 at level 1 gives 5.5, kept
            // as 5.
            return (int)(value * (1f + 0.1f * level));
        }
    }

    // A weapon's upgrade levels change its records: each level adds a tenth to the damage, the range and
    // the ammo, and takes a tenth off the reload time and the time between two shots.
    // A weapon item keeps its levels in the upgrade columns, by the byte of the type (as the server's
    // answer to Cl2Rc_TryStartUpgrade sets them): damage in upgrade_tower, range in upgrade_gun, reload
    // in upgrade_armor, ammo in upgrade_track, fire rate in upgrade_engine; a level under way is kept
    // negative. The level N upgrade costs N times the gold and takes N times the time of the first;
    // finishing it now costs a money for each minute left
    public static class WeaponUpgradesInfo
    {
        private const int c_startPrice = 300;
        private const int c_timeSeconds = 300;

        public static void ApplyUpgrades(item weaponItem, ref weapon record, ref bullet recordBullet)
        {
            ApplyUpgrades(weaponItem.weapon_id.Value, GetDoneLevel(weaponItem, EWeaponUpgradeType.DAMAGE), GetDoneLevel(weaponItem, EWeaponUpgradeType.RANGE),
                GetDoneLevel(weaponItem, EWeaponUpgradeType.RELOAD), GetDoneLevel(weaponItem, EWeaponUpgradeType.AMMO), GetDoneLevel(weaponItem, EWeaponUpgradeType.FIRE_RATE), ref record, ref recordBullet);
        }

        public static int GetUpgradeLevel(item weaponItem, EWeaponUpgradeType type)
        {
            // DAMAGE to FIRE_RATE map by number onto Tower to Engine, and any other value reads
            // the engine column. The stored sign is kept, so a level under way comes back
            // negative.
            switch ((EUpgradeType)type)
            {
                case EUpgradeType.Tower:
                    return weaponItem.upgrade_tower.Value;
                case EUpgradeType.Cannon:
                    return weaponItem.upgrade_gun.Value;
                case EUpgradeType.Armor:
                    return weaponItem.upgrade_armor.Value;
                case EUpgradeType.Track:
                    return weaponItem.upgrade_track.Value;
                default:
                    return weaponItem.upgrade_engine.Value;
            }
        }

        // the gold to start an upgrade to that level (under 0: the next level)
        public static int CalcStartPrice(item weaponItem, EWeaponUpgradeType type, int level)
        {
            // A stored 2 (done) gives level 3, for 900 gold. A stored -3 (level 3 under way) gives
            // level 4.
            if (level < 0)
                level = System.Math.Abs(GetUpgradeLevel(weaponItem, type)) + 1;
            return c_startPrice * level;
        }

        public static int CalcTimeSeconds(item weaponItem, EWeaponUpgradeType type)
        {
            int level = GetUpgradeLevel(weaponItem, type);
            // A level under way counts itself and a done level counts the next one, so a stored 2
            // or -3 both give 900 seconds.
            return c_timeSeconds * (level < 0 ? -level : level + 1);
        }

        public static int CalcTimeSeconds(item weaponItem, EUpgradeType type)
        {
            return CalcTimeSeconds(weaponItem, (EWeaponUpgradeType)type);
        }

        // the money to finish now the upgrade under way for that long
        public static int CalcEndPrice(item weaponItem, EWeaponUpgradeType type, int elapsedSeconds)
        {
            int left = CalcTimeSeconds(weaponItem, type) - elapsedSeconds;
            // Minutes left are rounded up and never go under 1, even once the time has run out:
            // 800 seconds left cost 14.
            return System.Math.Max(1, (left + 59) / 60);
        }

        public static int CalcEndPrice(item weaponItem, EUpgradeType type, int elapsedSeconds)
        {
            return CalcEndPrice(weaponItem, (EWeaponUpgradeType)type, elapsedSeconds);
        }

        // the stat the type upgrades, with the levels done: the damage, the range, the reload time,
        // the ammo, the time between two shots
        public static float GetCurrValue(item weaponItem, EWeaponUpgradeType type)
        {
            weapon record = StaticDb.Instance.weapon[weaponItem.weapon_id.Value];
            bullet recordBullet = StaticDb.Instance.bullet[record.bullet_id.Value];
            // ApplyUpgrades works on copies, so the StaticDb entries keep their base values.
            ApplyUpgrades(weaponItem, ref record, ref recordBullet);
            return GetValue(record, recordBullet, type);
        }

        // what a level adds to that stat (or takes off the times)
        public static float GetAdditionValuePerLevel(item weaponItem, EWeaponUpgradeType type)
        {
            weapon record = StaticDb.Instance.weapon[weaponItem.weapon_id.Value];
            // This is a tenth of the base value, not the upgraded one, so every level adds the
            // same amount.
            return 0.1f * GetValue(record, StaticDb.Instance.bullet[record.bullet_id.Value], type);
        }

        private static float GetValue(weapon record, bullet recordBullet, EWeaponUpgradeType type)
        {
            switch (type)
            {
                case EWeaponUpgradeType.DAMAGE:
                    return recordBullet.power.Value;
                case EWeaponUpgradeType.RANGE:
                    // Range is life time times speed, and upgrades raise only the life time.
                    return recordBullet.life_time.Value * recordBullet.speed.Value;
                case EWeaponUpgradeType.RELOAD:
                    return record.reload_time.Value;
                case EWeaponUpgradeType.AMMO:
                    return record.bullets_count.Value;
                default:
                    return record.cooldown.Value;
            }
        }

        // the level done: a level under way (-N) is not done yet
        private static int GetDoneLevel(item weaponItem, EWeaponUpgradeType type)
        {
            int level = GetUpgradeLevel(weaponItem, type);
            // A stored -3 (level 3 under way) counts as 2 done.
            return level < 0 ? -level - 1 : level;
        }

        public static void ApplyUpgrades(int weaponId, int damage, int range, int reload, int ammo, int fireRate, ref weapon record, ref bullet recordBullet)
        {
            // These are shallow copies. Every stat below gets a new Variant rather than a changed
            // Value, so the Variants the originals share are left as they are.
            record = Copy(record);
            recordBullet = Copy(recordBullet);
            recordBullet.power = new Sql2Cs.Variant<int>((int)(recordBullet.power.Value * (1f + 0.1f * damage)));
            recordBullet.life_time = new Sql2Cs.Variant<float>(recordBullet.life_time.Value * (1f + 0.1f * range));
            record.bullets_count = new Sql2Cs.Variant<int>((int)(record.bullets_count.Value * (1f + 0.1f * ammo)));
            // The times shrink by a tenth of the base per level: a reload of 2.0 with level 3
            // gives about 1.4.
            record.reload_time = new Sql2Cs.Variant<float>(record.reload_time.Value * (1f - 0.1f * reload));
            record.cooldown = new Sql2Cs.Variant<float>(record.cooldown.Value * (1f - 0.1f * fireRate));
        }

        private static T Copy<T>(T record) where T : new()
        {
            T copy = new T();
            // GetFields() without flags returns only public fields; properties are not copied.
            foreach (System.Reflection.FieldInfo field in typeof(T).GetFields())
                field.SetValue(copy, field.GetValue(record));
            return copy;
        }
    }

    public enum EWeaponUpgradeType
    {
        DAMAGE = 0,
        RANGE = 1,
        RELOAD = 2,
        AMMO = 3,
        FIRE_RATE = 4,
    }
}
