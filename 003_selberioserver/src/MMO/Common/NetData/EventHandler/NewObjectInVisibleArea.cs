using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Новый объект появился в зоне видимости
  /// </summary>
  public class NewObjectInVisibleArea : Data
  {
    /// <summary>
    /// Уникальный id объекта который может прийти от клиента
    /// для связи серверного и клиентского объекта
    /// </summary>
    public int m_iGuid;
    /// <summary>
    /// LocationId на сервере 
    /// </summary>
    public int m_iDbId;
    /// <summary>
    /// Позиция
    /// </summary>
    public float m_fPositionX;
    public float m_fPositionY;
    public float m_fPositionZ;
    /// <summary>
    /// Вращение
    /// </summary>
    public float m_fRotation;

    /// <summary>
    /// No constructor is declared, so the implicit parameterless one satisfies the id scan, and
    /// callers set the fields directly.
    /// </summary>
    public override EDataType Type
    {
      get { return EDataType.NewObjectInVisibleArea; }
    }
  }

}
