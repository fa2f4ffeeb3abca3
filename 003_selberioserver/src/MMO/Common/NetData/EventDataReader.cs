/*
 * Turns network event payloads into typed Data objects and back. The static constructor maps each
 * event id to its Data subclass. From decodes the bytes under key 0 with a per-id BoisSerializer,
 * which GetSerializer builds on first use and caches. Data.To writes with the same cache.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Salar.Bois;
using System.Linq;

namespace MMO.Common.NetData
{
  public class EventDataReader
  {
    /// <summary>
    /// Сериалайзер
    /// </summary>
    protected static BoisSerializer[] s_serializers = new BoisSerializer[39];

    /// <summary>
    /// Сопоставление типа события к созданному объекту
    /// </summary>
    protected static Dictionary<byte, Type> s_mapPackId2Type = new Dictionary<byte, Type>();

    /// <summary>
    /// Статчиский конструктор
    /// </summary>
    static EventDataReader()
    {
      // создаем мапу объектов
      Type ourtype = typeof(Data);
      Assembly assembly = Assembly.GetAssembly(ourtype);
      foreach (Type type in assembly.GetTypes().Where(t => t.IsSubclassOf(ourtype)))
      {
        Data pack = Activator.CreateInstance(type) as Data;
        // Each subclass needs a public parameterless constructor. Two subclasses reporting the
        // same Type make Add throw, which fails the type initializer.
        s_mapPackId2Type.Add((byte)pack.Type, type);
      }
    }

    /// <summary>
    /// Получить сериалайзер
    /// </summary>
    protected static BoisSerializer GetSerializer(byte eventId, Type type)
    {
      BoisSerializer serializer = s_serializers[eventId];
      if (serializer == null)
      {
        serializer = new BoisSerializer();
        // Each cached serializer is initialized for the single type registered under its id, so
        // callers pass that same type when serializing or deserializing.
        serializer.Initialize(new[] { type });
        s_serializers[eventId] = serializer;
      }
      return serializer;
    }

    /// <summary>
    /// Сформировать структуру данных
    /// </summary>
    /// <param name="netData">Данные</param>
    /// <param name="eventId">Тип эвента</param>
    public static object From(Dictionary<byte, object> netData, byte eventId)
    {
      // If key 0 is missing this throws. If key 0 holds something other than a byte array, bytes
      // is null and the Deserialize call below throws.
      byte[] bytes = netData[0] as byte[];
      // An id the static constructor did not register throws KeyNotFoundException here.
      Type type = s_mapPackId2Type[eventId];
      object data = GetSerializer(eventId,type).Deserialize(bytes, type, 0, bytes.Length);
      return data;
    }

    /// <summary>
    /// Прочитать данные события
    /// </summary>
    /// <param name="arData">Данные события</param>
    public static IEventHandler ReadData(IEventDataDb eventDb,byte eventType, Dictionary<byte, object> arData)
    {
      EDataType type = (EDataType)eventType;
      IEventHandler handler = eventDb.Instance(type);
      if (handler == null)
        return null;
      // EventHandler<T>.Data casts the value to T, so the handler returned by the db must be typed
      // for the same event id or the cast throws.
      handler.Data = (EventDataReader)From(arData, eventType);

      return handler;
    }
  }
}
