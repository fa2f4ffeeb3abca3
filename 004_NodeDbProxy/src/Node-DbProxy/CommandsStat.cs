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
    public enum EUpgradeType : byte
    {
        eTOWER = 0,
        eCANNON = 1,
        eARMOR = 2,
        eTRACK = 3,
        eENGINE = 4,
    }

    // A weapon's upgrade levels change its records: each level adds a tenth to the damage, the range and
    // the ammo, and takes a tenth off the reload time and the time between two shots
    public static class WeaponUpgradesInfo
    {
        public static void ApplyUpgrades(int weaponId, int damage, int range, int reload, int ammo, int fireRate, ref weapon record, ref bullet recordBullet)
        {
            record = Copy(record);
            recordBullet = Copy(recordBullet);
            recordBullet.power = new Sql2Cs.Variant<int>((int)(recordBullet.power.Value * (1f + 0.1f * damage)));
            recordBullet.life_time = new Sql2Cs.Variant<float>(recordBullet.life_time.Value * (1f + 0.1f * range));
            record.bullets_count = new Sql2Cs.Variant<int>((int)(record.bullets_count.Value * (1f + 0.1f * ammo)));
            record.reload_time = new Sql2Cs.Variant<float>(record.reload_time.Value * (1f - 0.1f * reload));
            record.cooldown = new Sql2Cs.Variant<float>(record.cooldown.Value * (1f - 0.1f * fireRate));
        }

        private static T Copy<T>(T record) where T : new()
        {
            T copy = new T();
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
