using System.Collections.Generic;

namespace MMO.Common.Operations
{
    // Take the items of an opened box, or buy a box and take its items
    public class Cl2Rc_TryReleaseBox : BaseOperation
    {
        public enum EItemType : byte
        {
            Vehicle,
            Custom_item,
            Weapon
        }

        [System.Serializable]
        public class AdditiveItemInfo
        {
            public EItemType m_type;
            public int m_id;
            public int m_addCount;
        }

        // Request
        public class Request : OperationData
        {
            public int m_boxSlotIndex;
            public int m_buyBoxId;
        }

        // Response
        public class Response : OperationData
        {
            public RcBoxesState m_state;
            public Dictionary<int, SItemInfo> m_items;
            public int m_money;
            public int m_gold;
            public int m_addMoney;
            public int m_addGold;
            public int m_boxId;
            public List<AdditiveItemInfo> m_addItems;
        }

        public override EType OpType { get { return EType.Cl2Rc_TryReleaseBox; } }
    }
}
