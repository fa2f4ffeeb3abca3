/*
 * Requests the leaderboard through Rc and writes the answer into rc.Top5Info: the five best
 * players, plus the player's own rank and the players just above and just below it.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_GetTopInfo : MMO.Common.Operations.Cl2Rc_GetTopInfo
{
	public static Cl2Rc_GetTopInfo.Handler SendRequest( Rc rc, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_GetTopInfo.Handler(rc);
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_GetTopInfo, handler, callback );
		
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
			// When the server reports no success, Top5Info is left untouched and Inited keeps its
			// old value, yet the handler still returns Success.
			if ( !Response.m_success )
				return EOpRet.Success;

			TopPlayers top = m_rc.Top5Info;
			// Slots 0 to 4 take ranks 1 to 5, so Top5 has to hold at least five entries.
			top.Top5[0] = new TopPlayersItem(Response.m_topName1, 1, Response.m_topXp1);
			top.Top5[1] = new TopPlayersItem(Response.m_topName2, 2, Response.m_topXp2);
			top.Top5[2] = new TopPlayersItem(Response.m_topName3, 3, Response.m_topXp3);
			top.Top5[3] = new TopPlayersItem(Response.m_topName4, 4, Response.m_topXp4);
			top.Top5[4] = new TopPlayersItem(Response.m_topName5, 5, Response.m_topXp5);

			// The neighbours' positions are worked out from the player's own: at position 10, the
			// "PlusOne" player is shown at 9 and the "MinusOne" player at 11.
			top.RelativeTop.name = Response.m_myPlusOneName;
			top.RelativeTop.pos = Response.m_myPos - 1;
			top.RelativeTop.xp = Response.m_myPlusOneXp;

			top.MyPos.name = m_rc.UserName;
			top.MyPos.pos = Response.m_myPos;
			top.MyPos.xp = Response.m_myXp;

			top.RelativeBottom.name = Response.m_myMinusOneName;
			top.RelativeBottom.pos = Response.m_myPos + 1;
			top.RelativeBottom.xp = Response.m_myMinusOneXp;

			// Set only after every field has been written.
			top.Inited = true;
			return EOpRet.Success;
		}
				
		private Rc m_rc ;
	}

}

} // namespace
