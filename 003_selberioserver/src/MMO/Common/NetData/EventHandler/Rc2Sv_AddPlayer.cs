using System;
using System.Collections.Generic;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Добавить игрока в игру
  /// </summary>
  public class Rc2Sv_AddPlayer : Data
  {
    /// <summary>
    /// Id аккаунта
    /// </summary>
    public int m_accountId;
    /// <summary>
    /// Токен
    /// </summary>
    public string m_token;
    /// <summary>
    /// Id транспортного средства
    /// </summary>
    public int m_vehicleId;
    /// <summary>
    /// Имя пользователя
    /// </summary>
    public string m_name;
    /// <summary>
    /// Токен игры
    /// </summary>
    public string m_gameToken;
    /// <summary>
    /// Опыт с которым игрок зашел в игру
    /// </summary>
    public int m_xp;
    /// <summary>
    /// Ид команды
    /// </summary>
    public int m_teamId;
    /// <summary>
    /// Броня
    /// </summary>
    public int m_vehicleHardness;
    /// <summary>
    /// Скорость атаки
    /// </summary>
    public int m_vehicleAttackSpeed;
    /// <summary>
    /// Скорость передвижения
    /// </summary>
    public int m_vehicleSpeed;
    /// <summary>
    /// Урон
    /// </summary>
    public int m_vehicleDamage;
    /// <summary>
    /// Является вип юзером
    /// </summary>
    public int m_isVip;
    /// <summary>
    /// В каком клане
    /// </summary>
    public int m_clanId;
    /// <summary>
    /// Список базового снаряжения игрока
    /// </summary>
    public Dictionary<Int32, ItemEquipmentSlotInfo> m_equip;

    public override EDataType Type
    {
      get { return EDataType.Rc2Sv_AddPlayer; }
    }

    /// <summary>
    /// Defaults are empty strings, zero stats, clan id -1, and a null equipment map.
    /// </summary>
    public Rc2Sv_AddPlayer()
      : this(0, "", 0, "", "", 0, 0, 0, 0, 0, 0, 0, -1, null)
    {
    }

    /// <summary>
    /// Fourteen positional arguments. Hardness, attackspeed, speed and damage are adjacent ints, so
    /// their order must match at every call site.
    /// </summary>
    public Rc2Sv_AddPlayer(int accountId, string token, int vehicleId, string name, string gameToken, int xp, int teamId, int hardness, int attackspeed, int speed, int damage, int isVip, int clanId, Dictionary<int, ItemEquipmentSlotInfo> equip)
    {
      m_accountId = accountId;
      m_token = token;
      m_vehicleId = vehicleId;
      m_name = name;
      m_gameToken = gameToken;
      m_xp = xp;
      m_teamId = teamId;
      m_vehicleHardness = hardness;
      m_vehicleAttackSpeed = attackspeed;
      m_vehicleDamage = damage;
      m_vehicleSpeed = speed;
      m_isVip = isVip;
      m_clanId = clanId;
      m_equip = equip;
    }
  }
}
