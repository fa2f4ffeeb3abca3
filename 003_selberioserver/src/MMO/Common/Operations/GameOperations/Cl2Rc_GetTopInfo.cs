/*
 * Cl2Rc_GetTopInfo's request is empty. The response carries a success flag and five numbered name
 * and xp pairs. It also has two more pairs labelled plus-one and minus-one relative to the caller,
 * and the caller's own position and xp.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_GetTopInfo : BaseOperation
    {
        public class Request : OperationData
        {
            
        }

        public class Response : OperationData
        {
            public bool m_success;
            public string m_topName1;
            public string m_topName2;
            public string m_topName3;
            public string m_topName4;
            public string m_topName5;
            public string m_myPlusOneName;
            public string m_myMinusOneName;

            public int m_topXp1;
            public int m_topXp2;
            public int m_topXp3;
            public int m_topXp4;
            public int m_topXp5;
            public int m_myPlusOneXp;
            public int m_myMinusOneXp;
            public int m_myPos;
            public int m_myXp;   
        }

        public override EType OpType { get { return EType.Cl2Rc_GetTopInfo; } }
    }
}
