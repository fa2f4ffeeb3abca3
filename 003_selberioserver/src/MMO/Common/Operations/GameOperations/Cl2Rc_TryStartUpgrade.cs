namespace MMO.Common.Operations
{
    // Попытка начать ремонт
    public class Cl2Rc_TryStartUpgrade : BaseOperation
    {
        /// <summary>
        /// The request spells the type field m_upgrateType, while the response spells it
        /// m_upgradeType. Both use the same 0 to 4 codes, so renaming either breaks the pairing.
        /// </summary>
        public class Request : OperationData
        {
            public int m_itemId;
            public byte m_upgrateType; //0 - armor, 1 - tower. 2 - track 3 - gun 4 - engine
            public bool m_checkStatusOnly;
        }

        public class Response : OperationData
        {
            public byte m_iErrorCode;
            public int m_upgradeTimeSec; //время ремонта в секундах
            public int m_upgradeLevel; //уровень ремонтируемой вещи(броня, гусеница, башня )
            public int m_itemId;
            public byte m_upgradeType; //0 - armor, 1 - tower. 2 - track 3 - gun 4 - engine
            public int m_golds;
        }

        public override EType OpType { get { return EType.Cl2Rc_TryStartUpgrade; } }
    }
}
