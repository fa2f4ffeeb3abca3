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

    public enum EWeaponUpgradeType
    {
        DAMAGE = 0,
        RANGE = 1,
        RELOAD = 2,
        AMMO = 3,
        FIRE_RATE = 4,
    }
}
