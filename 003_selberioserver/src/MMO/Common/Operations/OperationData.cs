/*
 * Base type for every operation payload, converting an object to a one-entry Dictionary<byte,
 * object> and back with Salar.Bois. To serializes the instance under its runtime type and stores
 * the bytes at key 0. From reads key 0 and deserializes with the serializer for the type the
 * caller names, so both ends must use the same payload class. Serializers are built once per type
 * and kept in a static cache shared by every subclass.
 */
using Salar.Bois;
using System;
using System.Collections.Generic;
using System.IO;

namespace MMO.Common.Operations
{
    public class OperationData
    {
        //========================================================================================================================
        //========================================================================================================================
        protected static Dictionary<Type, BoisSerializer> s_serializers = new Dictionary<Type, BoisSerializer>();
        //========================================================================================================================
        //========================================================================================================================
        public static BoisSerializer GetSerializer(Type type)
        {
            BoisSerializer ser = null;
            // Lazily creates and caches a serializer initialised for exactly this one type; later
            // calls for the same Type reuse it.
            if (!s_serializers.TryGetValue(type, out ser))
            {
                ser = new BoisSerializer();
                ser.Initialize(new Type[] { type });
                s_serializers.Add(type, ser);
            }
            return ser;
        }
        //========================================================================================================================
        //========================================================================================================================
        public Dictionary<byte, object> To()
        {
            Dictionary<byte, object> netData = new Dictionary<byte, object>();
            using (MemoryStream m = new MemoryStream())
            {
                m.SetLength(0);
                // The runtime type, not OperationData, selects the serializer, so a Login.Request
                // instance is written with its own fields.
                GetSerializer(this.GetType()).Serialize(this, this.GetType(), m);
                netData.Add(0, m.ToArray());
            }
            return netData;
        }
        //========================================================================================================================
        //========================================================================================================================
        public static OperationData From(Type type, Dictionary<byte, object> netData)
        {
            // A missing key 0 makes the indexer throw KeyNotFoundException. A value that is not a
            // byte[] leaves data null, so data.Length throws.
            byte[] data = netData[0] as byte[];

            OperationData retData = (OperationData)GetSerializer(type).Deserialize(data, type, 0, data.Length);
            return retData;
        }


        //========================================================================================================================
        //========================================================================================================================
    }
}
