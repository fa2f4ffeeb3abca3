/*
 * Cl2Rc_TryChangeEquipSlot sends a slot name string and an item instance id. The response returns
 * a byte-keyed dictionary of integers and a byte error code.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_TryChangeEquipSlot : BaseOperation
    {
        // Request 
        public class Request : OperationData
        {
            public string m_slotName;
            public int m_itemInstanceId;
        }

        // Response
        public class Response : OperationData
        {
            public Dictionary<byte, int> m_equip;
            public byte m_error;
        }

        public override EType OpType { get { return EType.Cl2Rc_TryChangeEquipSlot; } }
    }
}
