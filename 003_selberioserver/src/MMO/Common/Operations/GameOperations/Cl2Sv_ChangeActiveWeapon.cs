/*
 * Cl2Sv_ChangeActiveWeapon sends only a weapon id; the response class has no fields.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_ChangeActiveWeapon : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_weaponId;
        }

        public class Response : OperationData
        {
            
        }

        public override EType OpType { get { return EType.Cl2Sv_ChangeActiveWeapon; } }
    }
}
