/*
 * Connects the client to the battle server (or to a local peer in a local game), registers the
 * operations it may send, and turns the server's status changes and events into changes on the
 * items and scene objects it keeps. Photon calls its listener methods from inside Update's
 * peer.Service, so nothing arrives unless Update is called regularly. Each event goes to
 * EventDataReader together with this object as its IEventDataDb, whose Instance gives a handler
 * for each event type. m_items keeps items by type and then by id, and those handlers look items
 * up there. Connect has to come first, since Update and RequestOperation do nothing without a
 * peer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.World;
using MMO.Client.Unity.World.Objects;
using MMO.Client.Unity.World.Rules;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;

namespace MMO.Client.Unity
{
    // The client of a game server, the battle: connects, enters the world, keeps the world's items
    // by type and id and hands the server's events to them and to the listener
    public class NetGame : IPhotonPeerListener, IEventDataDb
    {
        private IGameListener                                       m_listener;
        private NetSettings                                         m_settings;
        /// <summary>
        /// Null before Connect and again after SetDisconnected; PingTime, Update and
        /// RequestOperation all check it.
        /// </summary>
        private Peer                                                m_peer;
        /// <summary>
        /// Filled by the constructor with one inner dictionary per EItemType value, so
        /// m_items[type] is present for every declared type and only the inner lookup by id can
        /// miss.
        /// </summary>
        private Dictionary<EItemType, Dictionary<int, Item>>        m_items = new Dictionary<EItemType, Dictionary<int, Item>>();

        /// <summary>
        /// Each constructor overwrites this, so it refers to the NetGame built most recently.
        /// </summary>
        public static NetGame                                       Instance { get; private set; }

        public IGameListener                                        GameListener { get { return m_listener; } }
        public IPoolObjectsFactory                                  PoolObjectsFactory { get; private set; }
        public MyItem                                               Avatar { get; private set; }
        public Dictionary<EItemType, Dictionary<int, Item>>        Items { get { return m_items; } }
        public Scene                                                Scene { get; private set; }
        public string                                               LastServer { get; private set; }
        /// <summary>
        /// The peer's round trip time, or 0 while there is no peer.
        /// </summary>
        public int                                                  PingTime { get { return m_peer != null ? m_peer.RoundTripTime : 0; } }

        public NetGame(IGameListener listener, IPoolObjectsFactory poolObjectsFactory, NetSettings settings)
        {
            m_listener = listener;
            PoolObjectsFactory = poolObjectsFactory;
            m_settings = settings;
            Scene = new Scene();
            // Adding every enum value here lets TryGetItem and the event handlers index
            // m_items[type] without checking for the key first.
            foreach (EItemType type in Enum.GetValues(typeof(EItemType)))
                m_items.Add(type, new Dictionary<int, Item>());
            Instance = this;
        }

        // Connects to the settings' game server, or to the local server in a local game
        public bool                 Connect()
        {
            // Read on each Connect, so the static flag has to be set before Connect is called.
            if (NetSettings.IsLocalGame)
                m_peer = new LocalGame.PeerLocalServer(this, ConnectionProtocol.Udp, false);
            else
                m_peer = new Peer(this, ConnectionProtocol.Udp, false);

            // The operations are registered on the new peer's OpManager before connecting, so the
            // list is ready when EnterToWorld goes out right after the Connect status arrives.
            m_peer.OpManager.Register(new Operations.EnterToWorld());
            m_peer.OpManager.Register(new Operations.Move());
            m_peer.OpManager.Register(new Operations.LookToPoint());
            m_peer.OpManager.Register(new Operations.Cl2Sv_Jump());
            m_peer.OpManager.Register(new Operations.TryAttack());
            m_peer.OpManager.Register(new Operations.CreateExplosion());
            m_peer.OpManager.Register(new Operations.TryPickUp());
            m_peer.OpManager.Register(new Operations.Cl2Sv_DropWeapon());
            m_peer.OpManager.Register(new Operations.Cl2Sv_SendEmojiMessage());
            m_peer.OpManager.Register(new Operations.Cl2Sv_AiRequest());
            m_peer.OpManager.Register(new Operations.Cl2Sv_ChangeActiveWeapon());
            m_peer.OpManager.Register(new Operations.Cl2Sv_ChangeWeaponState());
            m_peer.OpManager.Register(new Operations.Cl2Sv_CheatsDetected());

            // Kept so the address that was actually used can be read later.
            LastServer = m_settings.DeterminatedServerAddress;
            Debug.Log("Connect to game server: " + LastServer);
            // Returns the peer's result for starting the connection; the outcome arrives later, as
            // a status in OnStatusChanged.
            return m_peer.Connect(LastServer, m_settings.ApplicationName);
        }

        public void                 Update()
        {
            // Service sends queued operations and dispatches incoming data, so the listener
            // methods below run inside this call.
            if (m_peer != null)
                m_peer.Service();
        }

        public bool                 RequestOperation(EType eType, IOperationHandler handler, Action<IOperationHandler, EOpRet> finishCallback)
        {
            // With no peer, nothing is sent, the callback is never called, and the result is
            // false.
            if (m_peer == null)
                return false;
            return m_peer.OpManager.RequestOperation(eType, handler, finishCallback, false);
        }

        public bool                 TryGetItem(EItemType type, int id, out Item item)
        {
            // An id the type has never had gives false and a null item, which WithItem and the
            // event handlers rely on.
            return m_items[type].TryGetValue(id, out item);
        }

        // The battle client is done with: the peer goes and the listener is told
        public void                 SetDisconnected(StatusCode returnCode)
        {
            // A second call finds no peer and returns, so the listener hears of each disconnect
            // only once, with the first code.
            if (m_peer == null)
                return;
            Peer peer = m_peer;
            // The field is cleared before Disconnect, so a Disconnect status that comes back later
            // finds m_peer null and goes no further.
            m_peer = null;
            peer.Disconnect();
            m_listener.OnDisconnect(this, returnCode);
        }

        // The answer to EnterToWorld: our avatar is in the world
        public void                 SpawnLocalPlayer(MyItem avatar)
        {
            // The avatar is also stored among the Avatar items under its id, so events addressed
            // to that id reach it through WithItem like any other item.
            Avatar = avatar;
            m_items[EItemType.Avatar][avatar.Id] = avatar;
            // The listener is told before the scene objects, which then get the same avatar in
            // Scene.OnSpawnLocalPlayer.
            m_listener.OnSpawnLocalPlayer(this, avatar, "Player", avatar.Position);
            Scene.OnSpawnLocalPlayer(avatar);
        }

        // ---- IPhotonPeerListener ----

        public void                 DebugReturn(DebugLevel level, string message)
        {
            m_listener.LogDebug(this, level.ToString() + " : " + message);
        }

        public void                 OnOperationResponse(OperationResponse operationResponse)
        {
            // The raw operation and return codes are cast to the shared enums and handed to the
            // OpManager, which matches them to the pending request.
            m_peer.OpManager.OnOperationResponsed((EType)operationResponse.OperationCode, operationResponse.Parameters, (ReturnCode)operationResponse.ReturnCode);
        }

        public void                 OnStatusChanged(StatusCode statusCode)
        {
            // Only Connect and the disconnect codes are handled; every other status is ignored.
            switch (statusCode)
            {
                case StatusCode.Connect:
                    {
                        // Entering the world is requested as soon as the connection is up, with
                        // the account id and token from Reseption.Rc and the parachute and hat ids
                        // from local storage; the listener is told only after the request has been
                        // sent.
                        Operations.EnterToWorld.SendRequest(this, Reseption.Rc.Instance.AccountId, Reseption.Rc.Instance.Token, Core.LocalStorage.Instance.m_parachuteId, Core.LocalStorage.Instance.m_hatId, EnterToWorld_Response);
                        m_listener.OnConnect(this);
                        break;
                    }
                // All five disconnect codes end the session the same way, and the code is passed
                // on to the listener.
                case StatusCode.Disconnect:
                case StatusCode.DisconnectByServer:
                case StatusCode.DisconnectByServerLogic:
                case StatusCode.DisconnectByServerUserLimit:
                case StatusCode.TimeoutDisconnect:
                    {
                        SetDisconnected(statusCode);
                        break;
                    }
            }
        }

        private void                EnterToWorld_Response(IOperationHandler handler, EOpRet ret)
        {
            // Any answer other than Success ends the session, reported as DisconnectByServerLogic.
            if (ret != EOpRet.Success)
                SetDisconnected(StatusCode.DisconnectByServerLogic);
        }

        public void                 OnEvent(EventData eventData)
        {
            IEventHandler report = EventDataReader.ReadData(this, eventData.Code, eventData.Parameters);
            // A null handler means the event could not be read; it is logged with its code shown
            // as an EDataType name and then dropped.
            if (report != null)
                report.Exec();
            else
                m_listener.LogError(this, "Invalid reading event data! Event:" + ((EDataType)eventData.Code).ToString());
        }

        // ---- the game server's events ----

        IEventHandler               IEventDataDb.Instance(EDataType type)
        {
            // A new handler is built on every call, each wrapping the method or lambda for that
            // event type; most of them act only through WithItem, so events for items that are not
            // known are dropped.
            switch (type)
            {
                case EDataType.ItemSubscribed:
                    return new MMO.Common.NetData.EventHandler<ItemSubscribed>(OnEvent_ItemSubscribed);
                case EDataType.ItemUnsubscribed:
                    // Unsubscribed and destroyed items are handled the same way: removed,
                    // destroyed and reported through RemoveItem.
                    return new MMO.Common.NetData.EventHandler<ItemUnsubscribed>(data => RemoveItem((EItemType)data.m_itemType, data.m_itemId));
                case EDataType.ItemDestroyed:
                    return new MMO.Common.NetData.EventHandler<ItemDestroyed>(data => RemoveItem((EItemType)data.m_itemType, data.m_itemId));
                case EDataType.ItemMoved:
                    return new MMO.Common.NetData.EventHandler<ItemMoved>(data => WithItem(data.m_itemType, data.m_itemId, item => item.Move(data)));
                case EDataType.ItemJump:
                    return new MMO.Common.NetData.EventHandler<ItemJump>(data => WithItem(data.m_itemType, data.m_itemId, item => item.Jump()));
                case EDataType.ItemLookToPoint:
                    return new MMO.Common.NetData.EventHandler<ItemLookToPoint>(data => WithItem(data.m_itemType, data.m_itemId, item => item.LookToPoint(new Vector3(data.m_fTargetX, data.m_fTargetY, data.m_fTargetZ))));
                case EDataType.ItemTeleport:
                    return new MMO.Common.NetData.EventHandler<ItemTeleport>(data => WithItem(data.m_itemType, data.m_itemId, item => item.Teleport(new Vector3(data.m_fTargetX, data.m_fTargetY, data.m_fTargetZ), data.m_fRotation)));
                case EDataType.ItemSynchPos:
                    // The position sync ignores any item id and moves only our own avatar; it is
                    // dropped if no avatar has spawned yet.
                    return new MMO.Common.NetData.EventHandler<ItemSynchPos>(data => { if (Avatar != null) Avatar.Teleport(new Vector3(data.m_x, data.m_y, data.m_z), data.m_r); });
                case EDataType.ItemProperties:
                    return new MMO.Common.NetData.EventHandler<ItemProperties>(data => WithItem(data.m_itemType, data.m_itemId, item => item.SetProperties(data.m_properties.ToHashtable())));
                case EDataType.ItemPropertiesChanged:
                    return new MMO.Common.NetData.EventHandler<ItemPropertiesChanged>(data => WithItem(data.m_itemType, data.m_itemId, item => item.ChangeProperties(data.m_newValues.ToHashtable())));
                case EDataType.ItemChangeState:
                    return new MMO.Common.NetData.EventHandler<ItemChangeState>(data => WithItem(data.m_itemType, data.m_itemId, item => item.ChangeState((EItemStates)data.m_iNewState)));
                case EDataType.ItemChangeWeaponInSlot:
                    // Weapon slot, weapon state and emoji events name only an item id, so they are
                    // always looked up among the avatars.
                    return new MMO.Common.NetData.EventHandler<ItemChangeWeaponInSlot>(data => WithItem((byte)EItemType.Avatar, data.m_itemId, item => item.ChangeWeaponInSlot(data)));
                case EDataType.ItemWeaponChangeState:
                    return new MMO.Common.NetData.EventHandler<ItemWeaponChangeState>(data => WithItem((byte)EItemType.Avatar, data.m_itemId, item => item.ChangeWeaponState(data)));
                case EDataType.Sv2Cl_DamageInfo:
                    // The caster is looked up among the avatars; if the id is unknown the caster
                    // is null, and the listener is still called with it.
                    return new MMO.Common.NetData.EventHandler<Sv2Cl_DamageInfo>(data => { Item caster; TryGetItem(EItemType.Avatar, data.casterItemId, out caster); m_listener.OnPlayerDamageInfo(caster, data); });
                case EDataType.Sv2Cl_ShowEmoji:
                    return new MMO.Common.NetData.EventHandler<Sv2Cl_ShowEmoji>(data => WithItem((byte)EItemType.Avatar, data.m_itemId, item => item.ShowEmoji(data.m_emoji)));
                case EDataType.GameEnd:
                    return new MMO.Common.NetData.EventHandler<GameEnd>(OnEvent_GameEnd);
                case EDataType.SceneObjectEvent:
                    return new MMO.Common.NetData.EventHandler<SceneObjectEvent>(OnEvent_SceneObjectEvent);
                case EDataType.SceneObjectReplication:
                    return new MMO.Common.NetData.EventHandler<SceneObjectReplication>(OnEvent_SceneObjectReplication);
                case EDataType.WorldExited:
                    // Leaving the world ends the session just as a server-side disconnect would.
                    return new MMO.Common.NetData.EventHandler<WorldExited>(data => SetDisconnected(StatusCode.DisconnectByServerLogic));
            }
            // Any event type not listed above gets no handler, so OnEvent logs it as an error.
            return null;
        }

        private void                WithItem(byte type, int id, Action<Item> action)
        {
            Item item;
            // The byte from the event is cast straight to EItemType before the lookup.
            if (TryGetItem((EItemType)type, id, out item))
                action(item);
        }

        private void                OnEvent_ItemSubscribed(ItemSubscribed data)
        {
            EItemType type = (EItemType)data.m_itemType;
            Item item;
            // An item already known is only moved to the new position and rotation; no second
            // object is created and the listener is not told again.
            if (TryGetItem(type, data.m_itemId, out item))
            {
                item.Teleport(new Vector3(data.m_positionX, data.m_positionY, data.m_positionZ), data.m_rotation);
                return;
            }

            // Bullets become Bullet, Static items become Items.Weapon, and every other type,
            // including avatars, becomes ForeignItem, the only kind that is given the equipment.
            if (type == EItemType.Bullet)
                item = new Bullet(data.m_itemId, type, this, data.m_avatarsItemId, data.m_replication);
            else if (type == EItemType.Static)
                item = new Items.Weapon(data.m_itemId, type, this, data.m_avatarsItemId, data.m_replication);
            else
                item = new ForeignItem(data.m_itemId, type, this, data.m_avatarsItemId, data.m_replication, data.m_equipment);
            // A newly seen avatar that comes with replication data takes that state before it is
            // placed.
            if (type == EItemType.Avatar && data.m_replication != null)
                item.ChangeState((EItemStates)data.m_replication.m_state);
            item.Teleport(new Vector3(data.m_positionX, data.m_positionY, data.m_positionZ), data.m_rotation);

            // The item is stored, and the listener told, only after it has its state and its
            // position.
            m_items[type][item.Id] = item;
            m_listener.OnItemAdded(this, item);
        }

        private void                RemoveItem(EItemType type, int id)
        {
            Item item;
            if (!TryGetItem(type, id, out item))
                return;
            // The item leaves the dictionary before Destroy, so events that arrive afterwards for
            // this id are dropped by WithItem.
            m_items[type].Remove(id);
            item.Destroy();
            m_listener.OnItemRemoved(this, item);
        }

        // the players' results: a result's account id is that player's avatar
        private void                OnEvent_GameEnd(GameEnd data)
        {
            // One PlayerInfo per result, kept in the server's order; the account id doubles as the
            // avatar's item id for the lookup. For example, a result for account 42 when avatar 42
            // is no longer in the world gives an empty name and team -1.
            List<PlayerInfo> players = new List<PlayerInfo>();
            foreach (GameEndPlayerResult result in data.m_results)
            {
                Item avatar;
                TryGetItem(EItemType.Avatar, result.m_accountId, out avatar);
                players.Add(new PlayerInfo
                {
                    AvatarId = result.m_accountId,
                    Name = avatar != null ? avatar.Name : string.Empty,
                    Team = avatar != null ? avatar.Team : -1,
                    Kills = result.m_kills,
                    Deads = result.m_death,
                    Golds = result.m_golds,
                    Xp = result.m_xp,
                });
            }
            m_listener.OnGameEnd(data.m_winnerTeamId, players);
        }

        // an event of the game rules that names a killer and a target is the kill info
        private void                OnEvent_SceneObjectEvent(SceneObjectEvent data)
        {
            // The parameters are turned into a Hashtable once and used by all three branches.
            Hashtable param = data.m_params.ToHashtable();
            // Events for any other scene object go to that object, and are dropped if the scene
            // has no object with that id.
            if (data.m_id != Scene.RulesId)
            {
                SceneObjectWrapper so = Scene.Find(data.m_id);
                if (so != null)
                    so.HandleEvent(data.m_eventId, param);
            }
            else if (param.ContainsKey("killer") && param.ContainsKey("target"))
                m_listener.ShowKillInfo(this, param["killer"] as string, param["target"] as string, data.m_params.GetInt("weapon", -1));
            else
                m_listener.OnGameRulerEvent(this, data.m_eventId, param);
        }

        // m_compaund holds the properties that refer to other scene objects, by id
        private void                OnEvent_SceneObjectReplication(SceneObjectReplication data)
        {
            Hashtable properties = data.m_properties.ToHashtable();
            // Rules properties go into RulesImpl and are reported to the listener one at a time,
            // in whatever order the Hashtable enumerates them.
            if (data.m_id == Scene.RulesId)
            {
                foreach (DictionaryEntry pair in properties)
                {
                    Scene.RulesImpl.SetProperty(pair.Key as string, pair.Value);
                    m_listener.OnGameRulesPropertyChanged(this, pair.Key as string, pair.Value);
                }
                return;
            }

            SceneObjectWrapper so = Scene.Find(data.m_id);
            if (so == null)
                return;
            // InReplication is true while the server's values are applied and false again
            // afterwards; plain properties are set first, then the ones in m_compaund, whose int
            // values are ids looked up in the scene, giving null for an id that is not there.
            so.InReplication = true;
            foreach (DictionaryEntry pair in properties)
                so.SetProperty(pair.Key as string, pair.Value);
            foreach (KeyValuePair<string, int> pair in data.m_compaund.m_ints)
                so.SetProperty(pair.Key, Scene.Find(pair.Value));
            so.InReplication = false;
        }
    }
}
