/*
 * Declares the callbacks a game object uses to report to its host. These cover debug and error
 * logging, connecting and disconnecting, the local player's spawn with its prefab name and
 * position, and items or scene objects appearing and leaving. They also cover kill notices, the
 * end of a match, ruler events, rule property changes and damage dealt by a caster.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using MMO.Client.Unity.World;
using MMO.Client.Unity.World.Objects;
using MMO.Client.Unity.World.Rules;
using System.Collections;
using MMO.Common.NetData;


namespace MMO.Client.Unity
{
	public interface IGameListener
	{
	    bool IsDebugLogEnabled { get; }

	    //--- log -------------------------
        void LogDebug(NetGame game, String message);
        void LogError(NetGame game, String message);

        //--- events -------------------------
        void OnConnect(NetGame game);
        void OnSpawnLocalPlayer(NetGame game, Item item, String strPrefabName, Vector3 pos);
        void OnDisconnect(NetGame game, StatusCode returnCode);
        void OnItemAdded(NetGame game, Item item);
        void OnItemRemoved(NetGame game, Item item);
        void OnSceneObjectAdded(SceneObjectWrapper so);
        void ShowKillInfo(NetGame game, String killer, String target, Int32 weaponId);
        /// <summary>
        /// Receives the winning team number together with the per-player info of the finished
        /// match.
        /// </summary>
        void OnGameEnd(Int32 iWinnerTeam, List<PlayerInfo> arPlayersInfo);
        void OnGameRulerEvent(NetGame game, Int32 iEvent, System.Collections.Hashtable param);
        void OnGameRulesPropertyChanged(NetGame game, String name, object value);
        /// <summary>
        /// Gets the item that caused the damage and the damage payload sent by the server.
        /// </summary>
        void OnPlayerDamageInfo(Item caster, Sv2Cl_DamageInfo data);
    }
}
