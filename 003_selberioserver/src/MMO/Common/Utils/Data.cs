/*
 * Base class for event payloads. Subclasses report their EDataType, and To serializes the object
 * with the serializer cached for that id, storing the byte array under key 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Salar.Bois;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Derives from EventDataReader to reach its protected serializer cache.
  /// </summary>
  public abstract class Data : EventDataReader
  {
    public abstract EDataType Type { get; }

    /// <summary>
    /// Uses the same byte cast that the static constructor uses as a map key, so lookups in both
    /// directions agree.
    /// </summary>
    public byte EventDataId { get { return (byte)Type; } }

    public Dictionary<byte, object> To()
    {
      Dictionary<byte, object> arData = new Dictionary<byte, object>();
      using (var ms = new MemoryStream())
      {
        ms.SetLength(0);
        GetSerializer(EventDataId, GetType()).Serialize(this, ms);
        // Key 0 is the slot that EventDataReader.From reads back.
        arData.Add(0, ms.ToArray());
      }
      return arData;
    }
  }
}
