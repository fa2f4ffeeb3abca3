/*
 * Bundle query keyed by account id. The answer gives a starter bundle id and a rotate bundle id,
 * each with a TimeSpan end time.
 */
using System;

namespace MMO.Common.Operations
{
    public class Cl2Rc_GetBundles : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_accId;
        }

        public class Response : OperationData
        {
            public int m_starter_bundle;
            public TimeSpan m_starter_bundle_endtime;
            public int m_rotate_bundle;
            public TimeSpan m_rotate_bundle_endtime;
        }

        public override EType OpType { get { return EType.Cl2Rc_GetBundles; } }
    }
}
