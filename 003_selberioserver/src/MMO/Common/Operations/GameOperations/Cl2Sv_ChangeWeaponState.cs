/*
 * Cl2Sv_ChangeWeaponState names a weapon id, a byte slot id and a byte state, with an empty
 * response.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_ChangeWeaponState : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_weaponId;
            public byte m_slotId;
            public byte m_state;
        }

        public class Response : OperationData
        {

        }

        public override EType OpType { get { return EType.Cl2Sv_ChangeWeaponState; } }
    }
}
