/*
 * Sends a request to finish opening a box slot, optionally paying with money, and applies the
 * reply to the shared Rc object. SendRequest builds a Handler bound to that Rc, fills in the slot
 * index and money flag, and passes it to RequestOperation. On success the handler copies money and
 * slot state from the response; on failure it reloads the box slots and then runs the base failure
 * handling.
 */
using System;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{    
    public class Cl2Rc_TryEndOpenBox : MMO.Common.Operations.Cl2Rc_TryEndOpenBox
    {
        public class Handler : ClBaseOperationHandler<Request, Response>
        {
            private Rc m_rc;
            public Handler(Rc rc)
                : base(new Request(), new Response())
            {
                m_rc = rc;
            }

            public override MMO.Common.EOpRet OnStart()
            {
                // Both values are taken from the response as they are, so local money and slot
                // state match the reply instead of being adjusted on the client.
                m_rc.Money = Response.m_money;
                m_rc.BoxSlots.SetRcState(Response.m_state);
                return MMO.Common.EOpRet.Success;
            }

            public override void OnFauled(MMO.Common.ReturnCode code)
            {
                m_rc.BoxSlots.LoadAsynch(null);
                base.OnFauled(code);
            }
        }

        public static Handler SendRequest(Rc rc, int slotIndex, bool useMoney, Action<MMO.Common.IOperationHandler, MMO.Common.EOpRet> callback = null)
        {
            Handler handler = new Handler(rc);
            handler.Request.m_boxSlotIndex = slotIndex;
            handler.Request.m_useMoney = useMoney;
            rc.RequestOperation(EType.Cl2Rc_TryEndOpenBox, handler, callback, true);
            return handler;
        }
    }
}
