/*
 * Fetches the list of game servers and rebuilds Rc.Instance.GameServers from the reply.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_GetGameServersList : MMO.Common.Operations.Cl2Rc_GetGameServersList
{
	public static Cl2Rc_GetGameServersList.Handler SendRequest( Rc rc, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_GetGameServersList.Handler(rc);
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_GetGameServersList, handler, callback );
		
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
			// The list is emptied first, so entries from an earlier call never remain. Each key of
			// m_servers becomes one GameServerInfo, whose connection string is that key's value
			// and whose ping starts at -1.
			Rc.Instance.GameServers.Clear();
			foreach (string name in Response.m_servers.Keys)
			{
				var server= new GameServerInfo();
				
				server.name = name;
				server.connectionString = Response.m_servers[name];
				server.ping = -1;
				
				Rc.Instance.GameServers.Add(server);
			}
			return EOpRet.Success;
		}
		
		private Rc m_rc ;
	}

}

} // namespace
