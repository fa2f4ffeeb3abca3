/*
 * Cl2Sv_EquipWeapon has the same request layout as Cl2Sv_DropWeapon, a weapon id and an integer
 * slot id, and an empty response.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_EquipWeapon : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_weaponId;
            public int m_slotId;
        }

        public class Response : OperationData
        {
            
        }

        public override EType OpType { get { return EType.Cl2Sv_EquipWeapon; } }
    }
}
