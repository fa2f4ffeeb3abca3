/*
 * Deletes a friend on the server and, if the reply reports success, drops that friend from
 * Rc.Instance.Friends.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;
using System.Collections.Generic;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_DeleteFriend : MMO.Common.Operations.Cl2Rc_DeleteFriend
{
	public static Cl2Rc_DeleteFriend.Handler SendRequest( Rc rc, int friendId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_DeleteFriend.Handler(rc);
		handler.Request.m_friendId = friendId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_DeleteFriend, handler, callback );
		
		return handler;
	}
	
	
	public class Handler : MMO.Common.Operations.ClBaseOperationHandler<Request,Response>
	{
		public Handler( Rc rc ) : base(new Request(),new Response())
		{
			m_rc = rc;
		}
		
		public override EOpRet OnStart ()
		{
			if ( Response.m_success )
			{
				foreach (var friend in Rc.Instance.Friends)
				{
					// The match uses the friend id from the reply. An id that is not in the list
					// leaves the list unchanged.
					if ( friend.id == Response.m_friendId )
					{
						Rc.Instance.Friends.Remove(friend);
						// Leaving the loop right after Remove keeps the foreach from going on over
						// a list it has just changed. It also means only the first matching entry
						// is removed.
						break;
					}
				}
			}
			return EOpRet.Success;
		}
		
		private Rc m_rc ;
	}

}

} // namespace
