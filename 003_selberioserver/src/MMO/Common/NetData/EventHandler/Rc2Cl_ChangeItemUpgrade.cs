/*
 * Event data with the upgrade level of each of five parts of one item.
 */
using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Изменились улучшения предмета
  /// </summary>
  public class Rc2Cl_ChangeItemUpgrade : Data
  {
    public int m_itemId;
    /// <summary>
    /// Each upgrade level is a byte, so values range from 0 to 255.
    /// </summary>
    public byte m_upgradeTower;
    public byte m_upgradeGun;
    public byte m_upgradeArmor;
    public byte m_upgradeEngine;
    public byte m_upgradeTrack;

    public override EDataType Type
    {
      get { return EDataType.Rc2Cl_ChangeItemUpgrade; }
    }

    /// <summary>
    /// Defaults to item id 0 with every upgrade level at 0.
    /// </summary>
    public Rc2Cl_ChangeItemUpgrade()
      : this(0, 0, 0,0,0,0)
    {
    }

    public Rc2Cl_ChangeItemUpgrade(int itemId, byte tower, byte gun, byte armor, byte engine, byte track)
    {
      m_itemId = itemId;
      m_upgradeTower = tower;
      m_upgradeGun = gun;
      m_upgradeArmor = armor;
      m_upgradeEngine = engine;
      m_upgradeTrack = track;
    }
  }
}
