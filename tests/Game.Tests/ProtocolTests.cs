/*
 * Checks the shared protocol with no scene: data is serialized with To() and rebuilt, either as
 * operation data through OperationData.From or as events through EventDataReader.ReadData. The
 * events use a small handler table. Other tests check that custom item properties survive a
 * hashtable round trip, that every event code is below 39, and that the packing and vector helpers
 * give known numbers.
 */
using System.Collections;
using System.Collections.Generic;
using MMO.Common;
using MMO.Common.Mathv;
using MMO.Common.NetData;
using MMO.Common.Operations;
using Xunit;

namespace Game.Tests
{
    public class ProtocolTests
    {
        // The events a test peer handles: each handler keeps the data it ran on.
        class EventDb : IEventDataDb
        {
            /// <summary>
            /// Each handler appends the event it ran on; CrossEvent expects exactly one entry.
            /// </summary>
            public List<EventDataReader> Received = new List<EventDataReader>();

            /// <summary>
            /// Only chat messages and item properties get handlers; every other type yields null,
            /// which the unhandled-event test relies on.
            /// </summary>
            public IEventHandler Instance(EDataType type)
            {
                switch (type)
                {
                    case EDataType.Rc2Cl_ChatMessage:
                        return new MMO.Common.NetData.EventHandler<Rc2Cl_ChatMessage>(Received.Add);
                    case EDataType.ItemProperties:
                        return new MMO.Common.NetData.EventHandler<ItemProperties>(Received.Add);
                }
                return null;
            }
        }

        /// <summary>
        /// Serializes with To(), rebuilds an object of type T with OperationData.From and casts the
        /// result to T.
        /// </summary>
        static T Cross<T>(T data) where T : OperationData
        {
            return (T)OperationData.From(typeof(T), data.To());
        }

        /// <summary>
        /// Uses a new EventDb each call, runs the handler the reader returns and gives back the
        /// single recorded event. Assert.Single fails on zero or several, and a null handler fails
        /// at Exec.
        /// </summary>
        static EventDataReader CrossEvent(Data data)
        {
            EventDb db = new EventDb();
            IEventHandler handler = EventDataReader.ReadData(db, data.EventDataId, data.To());
            Assert.True(handler.Exec());
            return Assert.Single(db.Received);
        }

        [Fact]
        public void LoginResponseCrossesTheWire()
        {
            // Every field gets a non-default value, including a negative upgrade and non-empty
            // dictionaries, so the strict comparison catches a field that is lost or swapped.
            Login.Response response = new Login.Response();
            response.m_eLoginType = ELoginType.LoginType_BadVersion;
            response.m_iAccontId = 42;
            response.m_strConnectionToken = "token";
            response.m_iGolds = 150;
            response.m_strUserName = "Robo";
            response.m_vehicles = new Dictionary<int, SItemInfo> { { 7, new SItemInfo { m_vehicleId = 3, m_upgradeGun = -2, m_weaponId = -1, m_count = 1 } } };
            response.m_friends = new Dictionary<int, string> { { 5, "Friend" } };
            response.m_friendsStates = new Dictionary<int, byte> { { 5, 1 } };
            response.m_sales = new SalesInfo { big_x20 = true };
            response.m_equip = new Dictionary<byte, int> { { 4, 9 } };

            Login.Response back = Cross(response);

            // Without this, Cross returning the same instance would pass the equivalence check
            // trivially.
            Assert.NotSame(response, back);
            // Strict mode also fails on a member present in one object but not in the other.
            Assert.Equivalent(response, back, strict: true);
        }

        [Fact]
        public void ItemInfoBecomesTheDbItemOfItsKind()
        {
            // A vehicle id of -1 comes out as a null vehicle_id, while custom item id 4 is kept;
            // 11 is the argument passed to ToDbItem.
            StaticData.item item = new SItemInfo { m_vehicleId = -1, m_customItemId = 4, m_count = 2 }.ToDbItem(11);
            Assert.True(item.vehicle_id.IsNull);
            Assert.False(item.custom_item_id.IsNull);
            Assert.Equal(4, item.custom_item_id.Value);
        }

        [Fact]
        public void ChatMessageEventReachesItsHandler()
        {
            // Ten constructor values, mostly distinct, so the strict comparison below would catch
            // swapped fields.
            Rc2Cl_ChatMessage message = new Rc2Cl_ChatMessage(1, 3, "Robo", "hello", 17, 600, 2, 42, 1, 9);

            EventDataReader received = CrossEvent(message);

            // The reader must rebuild the concrete event type, not just a base EventDataReader.
            Assert.IsType<Rc2Cl_ChatMessage>(received);
            Assert.Equivalent(message, received, strict: true);
        }

        [Fact]
        public void ItemPropertiesEventKeepsItsCustomProperties()
        {
            // Sets one property of each kind read back below: float, string, Vec3, Vec4 and bool.
            ItemCustomProperties properties = new ItemCustomProperties();
            properties.SetFloat("speed", 1.25f);
            properties.SetString("name", "Robo");
            properties.SetVec3("pos", new Vec3(1, 2, 3));
            properties.SetVec4("rot", new Vec4(0, 0.5f, 0, 1));
            properties.SetBool("alive", true);

            // Of the constructor values 2, 77 and 5, only 77 is checked, as m_itemId.
            ItemProperties back = (ItemProperties)CrossEvent(new ItemProperties(2, 77, 5, properties));

            Assert.Equal(77, back.m_itemId);
            Assert.Equal(1.25f, back.m_properties.GetFloat("speed"));
            Assert.Equal(3f, back.m_properties.GetVec3("pos").z);
            Assert.Equal(0.5f, back.m_properties.GetVec4("rot").y);
            Assert.True(back.m_properties.GetBool("alive"));
            Assert.Equal("Robo", back.m_properties.GetStr("name"));
        }

        [Fact]
        public void EventThePeerDoesNotHandleComesBackAsNull()
        {
            ItemJump jump = new ItemJump();

            // ItemJump has no case in EventDb, so ReadData is expected to return null rather than
            // throw.
            Assert.Null(EventDataReader.ReadData(new EventDb(), jump.EventDataId, jump.To()));
        }

        [Fact]
        public void CustomPropertiesGoThroughAHashtableAndBack()
        {
            // Assert.Equal on these boxed values also compares their types, so the int, float and
            // byte must each come back as the same type.
            Hashtable table = new Hashtable { { "hp", 100 }, { "speed", 2.5f }, { "team", (byte)1 }, { "pos", new Vec3(1, 0, 1) } };

            Hashtable back = new ItemCustomProperties(table).ToHashtable();

            Assert.Equal(100, back["hp"]);
            Assert.Equal(2.5f, back["speed"]);
            Assert.Equal((byte)1, back["team"]);
            // A double value is refused. Assert.Throws wants exactly SystemException, not a
            // subtype.
            Assert.Throws<System.SystemException>(() => new ItemCustomProperties(new Hashtable { { "when", 1.0 } }));
        }

        [Fact]
        public void EventCodesFitTheReadersSerializers()
        {
            // Every EDataType cast to byte must be below 39; the type name is the failure message.
            foreach (EDataType type in System.Enum.GetValues(typeof(EDataType)))
                Assert.True((byte)type < 39, type.ToString());
        }

        [Fact]
        public void NumbersPackIntoAByte()
        {
            // The two signs scale differently: 1 packs to 127 and -1 to -128, while 127 unpacks to
            // 1 and -64 to -0.5.
            Assert.Equal(127, Flt.PackSByte(1f));
            Assert.Equal(-128, Flt.PackSByte(-1f));
            Assert.Equal(1f, Flt.UnPackSByte(127));
            Assert.Equal(-0.5f, Flt.UnPackSByte(-64));
            // 0.5 only survives a pack and unpack to two decimal places, not exactly.
            Assert.Equal(0.5f, Flt.UnPackSByte(Flt.PackSByte(0.5f)), 2);
            Assert.Equal(1f, Flt.Clamp(3f, 0f, 1f));
        }

        [Fact]
        public void VectorsMeasureAndNormalize()
        {
            // A 3-4-5 triangle: the length is 5 and the normalized z is 4/5 = 0.8, checked to five
            // places.
            Vec3 v = new Vec3(3, 0, 4);

            Assert.Equal(5f, v.Len());
            Assert.Equal(0.8f, v.normalized.z, 5);
            Assert.Equal(5f, Vec3.Distance(v, Vec3.ZERO));
            // y is ignored: the points differ by 9 in y and 3 in x, and the distance is 3.
            Assert.Equal(3f, Vec3.Distance2D(new Vec3(0, 9, 0), new Vec3(3, 0, 0)));
            // Halfway from zero to (4,4,4) gives 2 on each axis.
            Assert.Equal(2f, Vec3.Lerp(Vec3.ZERO, new Vec3(4, 4, 4), 0.5f).y);
            Assert.Equal(0f, Vec3.ZERO.Len());
        }
    }
}
