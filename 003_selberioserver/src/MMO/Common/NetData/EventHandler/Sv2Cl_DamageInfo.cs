/*
 * Event data reporting damage from a caster item to a chunk, with the xp and gold rewards as
 * floats.
 */
using System;

namespace MMO.Common.NetData
{
  public class Sv2Cl_DamageInfo : Data
  {
    public Int32 casterItemId;
    public byte chunkId;
    /// <summary>
    /// Int16 limits damage to -32768 through 32767, so callers must cast wider values before
    /// constructing.
    /// </summary>
    public Int16 damage;
    public float rewardXp;
    public float rewardGold;

    public override EDataType Type
    {
      get { return EDataType.Sv2Cl_DamageInfo; }
    }

    public Sv2Cl_DamageInfo()
      : this(0, 0, 0, 0, 0)
    {
    }

    public Sv2Cl_DamageInfo(Int32 casterId, byte chunk, Int16 bulletDamage, float xp, float gold)
    {
      casterItemId = casterId;
      chunkId = chunk;
      damage = bulletDamage;
      rewardXp = xp;
      rewardGold = gold;
    }
  }
}
