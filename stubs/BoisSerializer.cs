// Stand-in for Salar.Bois, the binary serializer the protocol sends its operations and events with
// (not served by the package registry). Only the members the game calls; the work is handed to
// Newtonsoft.Json, writing every instance field of the object graph.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Salar.Bois
{
    public class BoisSerializer
    {
        private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
            DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        };

        private readonly HashSet<Type> m_types = new HashSet<Type>();

        public void Initialize(Type[] types)
        {
            foreach (Type type in types)
                m_types.Add(type);
        }

        public void Serialize<T>(T obj, Stream output)
        {
            Serialize(obj, obj == null ? typeof(T) : obj.GetType(), output);
        }

        public void Serialize(object obj, Type type, Stream output)
        {
            // Writes UTF-8 JSON text rather than the compact binary format of Salar.Bois, so the
            // bytes differ from what Bois would send and only this stub's Deserialize reads them
            // back.
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj, type, s_settings));
            output.Write(bytes, 0, bytes.Length);
        }

        public object Deserialize(byte[] data, Type type, int index, int count)
        {
            return JsonConvert.DeserializeObject(Encoding.UTF8.GetString(data, index, count), type, s_settings);
        }

        // Writes and reads the fields of a class (public or not, its bases' too), never its properties.
        private class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!typeof(Delegate).IsAssignableFrom(field.FieldType))
                            members.Add(field);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.PropertyName = member.DeclaringType.Name + "." + member.Name;
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                return contract;
            }
        }
    }
}
