using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Класс представляющий обработчик события
  /// </summary>
  public class EventHandler<T> : IEventHandler
      where T : EventDataReader
  {
    /// <summary>
    /// Данные события
    /// </summary>
    public T m_data;

    public EventDataReader Data
    {
      get { return m_data; }
      // Throws InvalidCastException if the data is not a T.
      set { m_data = (T)value; }
    }

    /// <summary>
    /// Обработчик
    /// </summary>
    public Action<T> m_handler;

    public EventHandler(Action<T> handler)
    {
      m_handler = handler;
    }

    /// <summary>
    /// Runs the handler with whatever m_data holds, which is null if Data was never set, and always
    /// returns true.
    /// </summary>
    public bool Exec()
    {
      m_handler(m_data);
      return true;
    }
  }
}
