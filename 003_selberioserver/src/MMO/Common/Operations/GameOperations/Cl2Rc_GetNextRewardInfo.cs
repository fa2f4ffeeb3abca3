/*
 * Cl2Rc_GetNextRewardInfo has an empty request. Its response holds a token string, gold, money and
 * xp amounts, a box id and an integer box type code.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_GetNextRewardInfo : BaseOperation
    {
        public class Request : OperationData
        {
            
        }

        public class Response : OperationData
        {
             public string m_token;
             public int m_gold;
             public int m_money;
             public int m_xp;
             public int m_boxId;
             public int m_type; //0 - no box, 1 - bronze box, 2 -silver box, 3 - golden box
        }
        public override EType OpType { get { return EType.Cl2Rc_GetNextRewardInfo; } }
    }
}
