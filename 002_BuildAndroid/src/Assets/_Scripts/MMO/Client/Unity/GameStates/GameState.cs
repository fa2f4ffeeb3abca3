/*
 * Defines the client's connection states and the contract every game state object follows. A state
 * has activate and deactivate hooks and a per-frame update. It also has three handlers, for
 * network events, operation responses and status changes, and each handler returns a bool to its
 * caller.
 */
using ExitGames.Client.Photon;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using UnityEngine;
using Operations = MMO.Common.Operations;


namespace MMO.Client.Unity.GameStates
{
    public enum GameState
    {
        Connected = 0,
        Disconnected = 1,
        WaitForConnect = 2,
        WorldEntered = 3
    }

    #region GameState
    public interface IGameState
    {
        GameState State { get; }

        void OnActivate();

        void OnDeactivate();

        void OnUpdate();

        bool OnEventReceive(ExitGames.Client.Photon.EventData eventData);

        bool OnOperationResponse(OperationResponse operationResponse);

        bool OnStatusChanged(StatusCode statusCode);
    }
    #endregion
}
