/*
 * Holds an item's named custom properties in seven typed dictionaries. FromHashtable sorts each
 * Hashtable entry into the dictionary for its exact runtime type through the Set methods.
 * ToHashtable flattens all seven back into one table, so a round trip keeps each value's type. The
 * Get methods read one dictionary and fall back to a default, and the Set methods insert or
 * overwrite. ItemProperties and ItemPropertiesChanged both carry an item id, an item type, a
 * revision number and one such property set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MMO.Common.Mathv;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Класс содержит кастомные параметры
  /// </summary>
  [Serializable()]
  public class ItemCustomProperties
  {
    /// <summary>
    /// Each dictionary is keyed on its own, so one name may appear in several of them; ToHashtable
    /// then throws on the second occurrence.
    /// </summary>
    public Dictionary<string, float> m_floats = new Dictionary<string, float>();
    public Dictionary<string, int> m_ints = new Dictionary<string, int>();
    public Dictionary<string, string> m_strings = new Dictionary<string, string>();
    public Dictionary<string, Vec4> m_vec4 = new Dictionary<string, Vec4>();
    public Dictionary<string, Vec3> m_vec3 = new Dictionary<string, Vec3>();
    public Dictionary<string, byte> m_bytes = new Dictionary<string, byte>();
    public Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

    public ItemCustomProperties()
    {
    }

    /// <summary>
    /// Fills the new object from the table; FromHashtable decides which value types it accepts.
    /// </summary>
    public ItemCustomProperties(Hashtable table)
    {
      FromHashtable(table);
    }

    public void FromHashtable(Hashtable table)
    {
      // Entries merge into what is already stored: names in the table overwrite existing values,
      // and names not in the table stay as they are.
      foreach (object skey in table.Keys)
      {
        // Keys are expected to be strings. A non-string key becomes null here, and the Hashtable
        // indexer throws ArgumentNullException.
        object value = table[skey as String];
        // Matching is on the exact runtime type, so a long or double value falls through to the
        // SystemException. A null value throws NullReferenceException on GetType.
        if (value.GetType() == typeof(Int32))
          SetInt(skey as string, (value as Int32?).Value);
        else if (value.GetType() == typeof(float))
          SetFloat(skey as string, (value as float?).Value);
        else if (value.GetType() == typeof(string))
          SetString(skey as string, value as string);
        else if (value.GetType() == typeof(Vec3))
          SetVec3(skey as string, value as Vec3);
        else if (value.GetType() == typeof(Vec4))
          SetVec4(skey as string, value as Vec4);
        else if (value.GetType() == typeof(Byte))
          SetByte(skey as string, (value as Byte?).Value);
        else if (value.GetType() == typeof(bool))
          SetBool(skey as string, (value as bool?).Value);
        else throw new SystemException("unknown property type! TYPE:" + value.GetType().Name);
      }
    }

    /// <summary>
    /// Adds the seven dictionaries in a fixed order. Hashtable.Add throws ArgumentException if a
    /// name already came from an earlier dictionary, for example after SetInt("a", 1) and
    /// SetFloat("a", 2f).
    /// </summary>
    public Hashtable ToHashtable()
    {
      Hashtable table = new Hashtable();
      foreach (KeyValuePair<string, float> pair in m_floats)
      {
        table.Add(pair.Key, pair.Value);
      }
      foreach (KeyValuePair<string, int> pair in m_ints)
      {
        table.Add(pair.Key, pair.Value);
      }
      foreach (KeyValuePair<string, string> pair in m_strings)
      {
        table.Add(pair.Key, pair.Value);
      }
      foreach (KeyValuePair<string, Vec3> pair in m_vec3)
      {
        table.Add(pair.Key, pair.Value);
      }
      foreach (KeyValuePair<string, Vec4> pair in m_vec4)
      {
        table.Add(pair.Key, pair.Value);
      }
      foreach (KeyValuePair<string, byte> pair in m_bytes)
      {
        table.Add(pair.Key, pair.Value);
      }
      foreach (KeyValuePair<string, bool> pair in m_bools)
      {
        table.Add(pair.Key, pair.Value);
      }
      return table;
    }

    /// <summary>
    /// Получить значение поля
    /// </summary>
    /// <param name="name">Имя поля</param>
    /// <param name="def">Если поля нет то это значение по умолчанию вернется</param>
    public float GetFloat(string name, float def = 0f)
    {
      float value;
      // A missing name returns def rather than throwing; GetFloat("speed") on an empty set gives
      // 0.
      if (!m_floats.TryGetValue(name, out value))
        value = def;
      return value;
    }
    /// <summary>
    /// Получить значение поля
    /// </summary>
    /// <param name="name">Имя поля</param>
    /// <param name="def">Если поля нет то это значение по умолчанию вернется</param>
    public int GetInt(string name, int def = 0)
    {
      int value;
      if (!m_ints.TryGetValue(name, out value))
        value = def;
      return value;
    }
    public byte GetByte(string name, byte def = 0)
    {
      byte value;
      if (!m_bytes.TryGetValue(name, out value))
        value = def;
      return value;
    }
    public bool GetBool(string name, bool def = false)
    {
      bool value;
      if (!m_bools.TryGetValue(name, out value))
        value = def;
      return value;
    }
    /// <summary>
    /// A missing name yields def, which is an empty string unless the caller passes another value.
    /// A stored null string is returned as null.
    /// </summary>
    public string GetStr(string name, string def = "")
    {
      String value;
      if (!m_strings.TryGetValue(name, out value))
        value = def;
      return value;
    }
    /// <summary>
    /// The Vec4 and Vec3 lookups take no default argument and return ZERO for a missing name.
    /// </summary>
    public Vec4 GetVec4(string name)
    {
      Vec4 value;
      if (!m_vec4.TryGetValue(name, out value))
        value = Vec4.ZERO;
      return value;
    }
    public Vec3 GetVec3(string name)
    {
      Vec3 value;
      if (!m_vec3.TryGetValue(name, out value))
        value = Vec3.ZERO;
      return value;
    }

    /// <summary>
    /// Присвоить параметру значение
    /// </summary>
    /// <param name="name"> Параметр</param>
    /// <param name="f">Значение, которое будет присвоено</param>
    public void SetFloat(string name, float f)
    {
      // Inserts or overwrites, so calling SetFloat twice with the same name keeps only the second
      // value; a null name throws from the dictionary.
      if (m_floats.ContainsKey(name))
        m_floats[name] = f;
      else m_floats.Add(name, f);
    }
    /// <summary>
    /// Присвоить параметру значение
    /// </summary>
    /// <param name="name"> Параметр</param>
    /// <param name="v">Значение, которое будет присвоено</param>
    public void SetVec4(string name, Vec4 v)
    {
      if (m_vec4.ContainsKey(name))
        m_vec4[name] = v;
      else m_vec4.Add(name, v);
    }
    /// <summary>
    /// Same insert-or-overwrite rule as SetFloat, for Vec3 values.
    /// </summary>
    public void SetVec3(string name, Vec3 v)
    {
      if (m_vec3.ContainsKey(name))
        m_vec3[name] = v;
      else m_vec3.Add(name, v);
    }
    /// <summary>
    /// Присвоить параметру значение
    /// </summary>
    /// <param name="name"> Параметр</param>
    /// <param name="i">Значение, которое будет присвоено</param>
    public void SetInt(string name, int i)
    {
      if (m_ints.ContainsKey(name))
        m_ints[name] = i;
      else m_ints.Add(name, i);
    }
    public void SetByte(string name, byte i)
    {
      if (m_bytes.ContainsKey(name))
        m_bytes[name] = i;
      else m_bytes.Add(name, i);
    }
    public void SetBool(string name, bool i)
    {
      if (m_bools.ContainsKey(name))
        m_bools[name] = i;
      else m_bools.Add(name, i);
    }
    /// <summary>
    /// A null string is stored as is. ToHashtable then adds a null value under that name, which
    /// FromHashtable later rejects with NullReferenceException.
    /// </summary>
    public void SetString(string name, string s)
    {
      if (m_strings.ContainsKey(name))
        m_strings[name] = s;
      else m_strings.Add(name, s);
    }
  }

  /// <summary>
  /// Кастомные параметры изменились
  /// </summary>
  public class ItemProperties : Data
  {
    public int m_itemId;
    public byte m_itemType;
    public int m_revisionId;
    public ItemCustomProperties m_properties;

    public override EDataType Type
    {
      get { return EDataType.ItemProperties; }
    }

    /// <summary>
    /// Type comes first, so the default gives item type 0, item id -1, revision 0 and an empty,
    /// non-null property set.
    /// </summary>
    public ItemProperties()
      : this(0, -1, 0, new ItemCustomProperties())
    {
    }

    public ItemProperties(byte itemType, int itemId, int iRevisionId, ItemCustomProperties prop)
    {
      m_itemId = itemId;
      m_itemType = itemType;
      m_revisionId = iRevisionId;
      m_properties = prop;
    }
  }
  /// <summary>
  /// Кастомные параметры изменились
  /// </summary>
  public class ItemPropertiesChanged : Data
  {
    public int m_itemId;
    public byte m_itemType;
    public int m_revisionId;
    /// <summary>
    /// Same shape as ItemProperties.m_properties, but sent under the ItemPropertiesChanged event
    /// id.
    /// </summary>
    public ItemCustomProperties m_newValues;

    public override EDataType Type
    {
      get { return EDataType.ItemPropertiesChanged; }
    }

    /// <summary>
    /// Like ItemProperties, the default starts with an empty property set rather than null.
    /// </summary>
    public ItemPropertiesChanged()
      : this(0, -1, 0, new ItemCustomProperties())
    {
    }

    public ItemPropertiesChanged(byte itemType, int itemId, int iRevisionId, ItemCustomProperties prop)
    {
      m_itemId = itemId;
      m_itemType = itemType;
      m_revisionId = iRevisionId;
      m_newValues = prop;
    }
  }
}
