/*
 * Cl2Rc_TrySaveLoadAcc carries a byte mode flag and an account string. The response returns a byte
 * error code and a string-to-string dictionary of other accounts.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_TrySaveLoadAcc : BaseOperation
    {
        // Request - попытка сохранить аккаунт
        public class Request : OperationData
        {
            //0 save, 1 - load
            public byte m_type;
            public string m_account;
        }

        // Response - попытка сохранить аккаунт
        public class Response : OperationData
        {
            public byte m_error;
            public Dictionary<string, string> m_otherAccounts;
        }

        public override EType OpType { get { return EType.Cl2Rc_TrySaveLoadAcc; } }
    }
}
