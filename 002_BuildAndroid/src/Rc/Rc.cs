using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.DbProxy;
using StaticData;

namespace MMO.Client.Unity.Reseption
{
    /// <summary>
    /// Client link to the reception server. It holds the account state (items, money, friends,
    /// group, clan, chat) and turns Photon events, responses and status changes into that state
    /// plus callbacks. Each new instance replaces Instance.
    /// </summary>
    public class Rc : IPhotonPeerListener, IEventDataDb
    {
        private IRcListener                         m_listener;
        private NetSettings                         m_settings;
        private Peer                                m_peer;
        private int                                 m_iGoldsCount;
        private int                                 m_iMoneyCount;
        private int                                 m_iXpCount;
        private DateTime                            m_vipTimeEnd;

        public System.Action<string, string>                                                        OnRequestJoinGame;

        public List<item>                                                                           Items { get; set; }
        public List<Rc2Cl_QuestionTask>                                                             Tasks { get; private set; }
        public Dictionary<MMO.DbProxy.StaticData.EWeaponSlotType, int>                              Equip { get; set; }
        public List<FriendInfo>                                                                     Friends { get; set; }

        public System.Action<int, int>                                                              OnGoldChanges;
        public int                                                                                  Golds
        {
            get                       { return m_iGoldsCount; }
            // The change callback gets (old, new) before the field is written, so a handler
            // reading Golds still sees the old value. It fires only when the value really changes.
            set
            {
                if (m_iGoldsCount != value && OnGoldChanges != null)
                    OnGoldChanges(m_iGoldsCount, value);
                m_iGoldsCount = value;
            }
        }

        public int                                                                                  SelectedVechicleId { get; set; }
        public System.Action<string, int>                                                           OnStartSales;


        public Group                                                                                Group { get; private set; }
        public System.Action<int, int> OnXpChanges;
        public System.Action<int, int> OnMoneyChanges;

        public int                                                                                  Money
        {
            get                       { return m_iMoneyCount; }
            // Same rule as Golds: the callback runs with (old, new) first, and only on a real
            // change.
            set
            {
                if(m_iMoneyCount != value && OnMoneyChanges != null)
                    OnMoneyChanges(m_iMoneyCount, value);
                m_iMoneyCount = value;
            }
        }

        public int                                                                                  Xp
        {
            get                       { return m_iXpCount; }
            // Same rule as Golds: the callback runs with (old, new) first, and only on a real
            // change.
            set
            {
                if (m_iXpCount != value && OnXpChanges != null)
                    OnXpChanges(m_iXpCount, value);
                m_iXpCount = value;
            }
        }

        public BoxSlots                                                                             BoxSlots { get; set; }          

        public System.Action<SChatMessage>                                                          OnChatMessageResponce;
        public System.Action                                                                        OnChangeActiveUpgrade;
        public System.Action<Rc2Cl_AddFriendRequest>                                                OnAddFriendRequest;
        public System.Action<Rc2Cl_ChangeFriendState>                                               OnChangeFriendState;
        public System.Action<Rc2Cl_ChangeGroupState>                                                OnChangeGroupState;
        public System.Action<Rc2Cl_GroupRequest>                                                    OnGroupRequest;
        public System.Action<Rc2Cl_ChangeItemUpgrade>                                               OnChangeItemUpgrade;
        public System.Action<Dictionary<string, string>>                                            OnReciveOtherAcc;


        public Cl2Rc_GetClanInfo.Response                                                           ClanInfo { get; set; }
        public List<Cl2Rc_GetTopClans.CashItem>                                                     TopClans { get; set; }
        public List<GameServerInfo>                                                                 GameServers { get { return m_gameServers; }}

        public TopPlayers                                                                           Top5Info { get { return m_topPlayers; } }      

        public static Rc                                                                            Instance { get; set; }
        public SalesInfo                                                                            SalesInfo { get; set; }
        public HashSet<int>                                                                         NotReadedMessages { get { return m_arNewMessagesInChannels; } }

        public System.Action<Rc2Cl_QuestionTask> OnServerQuestionTask;
        public IRcListener  Listener
        {
            get { return m_listener; }
        }

        public ERcConnectState                                                                      ConnectState { get; private set; }

        public int              AccountId                   { get; set; }      
        /// <summary>
        /// False while ClanInfo is null. That includes the time between a clan update and the
        /// answer to the clan info request it sends.
        /// </summary>
        public bool             IsClanLeader
        {
            get
            {
                if (ClanInfo == null)
                    return false;
                return ClanInfo.m_leaderId == AccountId;
            }
        }
        public int              ClanId                      { get; set; }

        public string           UserName                    { get; set; }
        public string           Token                       { get; set; }
        public int              ChatBannedMinutesTime       { get; set; }
        public int              AccountType                 { get; set; }

        private ActiveUpgrade   m_activeUpgrade;
        public ActiveUpgrade    ActiveUpgrade
        {
            get { return m_activeUpgrade; }
            // Every assignment raises OnChangeActiveUpgrade, even when the value is the same or
            // null.
            set
            {
                m_activeUpgrade = value;
                if (OnChangeActiveUpgrade != null)
                    OnChangeActiveUpgrade();
            }
        }
        

        public int              AccountCreateSecondsTime    { get; set; }
        public float            LoginTime                   { get; set; }
        public MMO.Common.Operations.SalesInfo Sales        { get; set; }

        public Bundle           StarterBundle               { get; set; }
        public Bundle           RotateBundle                { get; set; }

        public System.Action<Cl2Rc_TryReleaseBox.Response>  onReleaseBox;


        /// <summary>
        /// Stored as an absolute local end time and read back as seconds left, which goes negative
        /// once it has passed. For example, set 3600 at 12:00 and read at 12:30 gives 1800. Both
        /// sides use the local clock.
        /// </summary>
        public int              VipEndSecondsTime
        {
            get { return (int)(m_vipTimeEnd - DateTime.Now).TotalSeconds; }
            set { m_vipTimeEnd = DateTime.Now.AddSeconds(value); }
        }

        public bool             IsVip
        {
            get
            {
                // Membership of a VIP clan counts as VIP whatever the personal end time.
                if(ClanInfo != null && ClanInfo.m_vipClan)
                    return true;
                
                return VipEndSecondsTime > 0;
            }
        }

        private Dictionary<int, List<SChatMessage>>                                                 m_arChatMessages = new Dictionary<int,List<SChatMessage>>();
        private HashSet<int>                                                                        m_arNewMessagesInChannels = new HashSet<int>();
        private TopPlayers                                                                          m_topPlayers = new TopPlayers();
        private List<GameServerInfo>                                                                m_gameServers = new List<GameServerInfo>();

        /// <summary>
        /// ConnectState stays DISCONNECT until Init starts a connection. The listener gets no call
        /// until then.
        /// </summary>
        public Rc(IRcListener listener, NetSettings settings)
        {
            m_listener = listener;
            m_settings = settings;

            Instance = this;
            ConnectState = ERcConnectState.DISCONNECT;

            ActiveUpgrade = null;
            BoxSlots = new BoxSlots();
            Sales = new MMO.Common.Operations.SalesInfo();
            RotateBundle = new Bundle();
            StarterBundle = new Bundle();
        }

        /// <summary>
        /// Returns false if Photon refuses to start connecting; the state then stays DISCONNECT and
        /// no operations are registered. A true result only means the attempt began. CONNECT is set
        /// later in OnStatusChanged, which runs from Service.
        /// </summary>
        public bool                 Init(Peer photonPeer)
        {
            m_peer = photonPeer;
            //Ждем до 40 секунд пока окно login overlay будет висеть.
            m_peer.DisconnectTimeout = 40000;

            string serverAddress = m_settings.DeterminatedServerAddress;
            Debug.Log("Connect to RC: "+serverAddress);
            bool result = photonPeer.Connect(m_settings.DeterminatedServerAddress, "Robots.Reseption");
            if (!result)
                return false;
            ConnectState = ERcConnectState.WAITING_FOR_CONNECT;

            // Operation handlers are registered once per Init, after the connect attempt has been
            // accepted.
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Login());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.GameRequest());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.TryBuyVehicle());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryChangeName());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Sv_BuyGolds());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_ChatMessage());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_ChatState());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_ChatBan());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_FindFriend());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_GetUserInfo());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryAddFriend());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_AddFriendSuccess());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryAddToGroup());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_AddToGroupSuccess());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_GroupAction());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryStartUpgrade());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryEndUpgrade());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_GetReward());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_GetTopInfo());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_BuyVip());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TrySaveLoadAcc());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_GetGameServersList());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_UpdateGameServersInfo());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_CreateCustomGame());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_GetOpenGameRooms());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_JoinToCustomGame());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryCreateClan());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_GetTopClans());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_GetClanInfo());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_KickFromClan());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_ServerQuestionResult());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_InviteToClan());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryBuyWeapon());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryBuyCustomItem());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_DeleteFriend());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_ConsumeWeapon());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryBuyBundle());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_GetBundles());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryChangeEquipSlot());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_GetBoxesState());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryStartOpenBox());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryEndOpenBox());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_TryReleaseBox());
            m_peer.OpManager.Register(new MMO.Client.Unity.Operations.Cl2Rc_GetNextRewardInfo());

            return true;
        }


        /// <summary>
        /// Needs Items to be set. An entry counts only when its count is above zero.
        /// </summary>
        public bool                 IsHaveWeapon(int weaponId)
        {
            foreach (var it in Items)
            {
                if (it.weapon_id.Value == weaponId && it.count.Value > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A custom item counts as owned only when its count reaches parts_to_craft in static data.
        /// For example, 7 parts of an item needing 10 gives false. The first entry with that id
        /// decides, because the loop stops there either way.
        /// </summary>
        public bool                 IsHaveCustomItem(int customId)
        {
            foreach (var it in Items)
            {
                if(it.custom_item_id.IsNull)
                    continue;
                if (it.custom_item_id.Value == customId)
                {
                    StaticData.custom_item item = StaticDb.Instance.custom_item[it.custom_item_id.Value];
                    if (it.count.Value < item.parts_to_craft.Value)
                        break;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same rule as custom items: the count must reach the vehicle's parts_to_craft, and the
        /// first matching entry decides.
        /// </summary>
        public bool                 IsHaveVehicleItem(int vehicleId)
        {
            foreach (var it in Items)
            {
                if (it.vehicle_id.IsNull)
                    continue;
                if (it.vehicle_id.Value == vehicleId)
                {
                    StaticData.vehicle item = StaticDb.Instance.vehicle[it.vehicle_id.Value];
                    if (it.count.Value < item.parts_to_craft.Value)
                        break;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// -1 means either no equipment has arrived yet or nothing is in that slot.
        /// </summary>
        public int                  TryGetEquipSlotValue(MMO.DbProxy.StaticData.EWeaponSlotType slotType)
        {
            if(Equip == null)
                return -1;

            if(Equip.ContainsKey(slotType))
                return Equip[slotType];
            return -1;
        }        

        // the equipment as the server sends it: slot type to item instance id
        public static Dictionary<MMO.DbProxy.StaticData.EWeaponSlotType, int> ToEquip(Dictionary<byte, int> equip)
        {
            // Null in gives null out, so callers can tell "not sent" from "empty". The byte keys
            // are cast straight to the enum, so the numbering must match the server's.
            if (equip == null)
                return null;

            Dictionary<MMO.DbProxy.StaticData.EWeaponSlotType, int> result = new Dictionary<MMO.DbProxy.StaticData.EWeaponSlotType, int>();
            foreach (var pair in equip)
                result.Add((MMO.DbProxy.StaticData.EWeaponSlotType)pair.Key, pair.Value);
            return result;
        }

        /// <summary>
        /// Photon delivers events, responses and status changes from inside Service, so every
        /// handler in this class runs on the thread that calls Update.
        /// </summary>
        public void                 Update()
        {
            if(m_peer != null)
                m_peer.Service();
        }

        public void                 OnGameEnd(GameEnd data, int avatarId)
        {
        }

        public void                 TryBuyVehicle(int iVehicleId, string orderId, string signature, string strSaleToken, Action<MMO.Common.IOperationHandler, MMO.Common.EOpRet> callback = null)
        {
            Operations.TryBuyVehicle.SendRequest(this, iVehicleId, orderId, signature, strSaleToken, callback);
        }

        public void                 TryBuyMoney(int iCount, string orderId, string signature, Action<MMO.Common.IOperationHandler, MMO.Common.EOpRet> callback = null)
        {
            Operations.Cl2Sv_BuyGolds.SendRequest(this, orderId, signature, iCount, false, callback);
        }

        /// <summary>
        /// Same operation as TryBuyMoney, but with no store order or signature and the last flag
        /// set true.
        /// </summary>
        public  void                TryBuyGold(int iCount, Action<MMO.Common.IOperationHandler, MMO.Common.EOpRet> callback = null)
        {
            Operations.Cl2Sv_BuyGolds.SendRequest(this, "", "", iCount, true, callback);
        }

        public void                 TryBuyBundle(int bundleID, string orderId, string signature, Action<MMO.Common.IOperationHandler, MMO.Common.EOpRet> callback = null)
        {
            Operations.Cl2Rc_TryBuyBundle.SendRequest(this, bundleID, orderId, signature, callback);
        }

        public void                 GetBundles(Action<MMO.Common.IOperationHandler, MMO.Common.EOpRet> callback = null)
        {
            Operations.Cl2Rc_GetBundles.SendRequest(this, AccountId, callback);
        }
            

        public void                 TryBanChat(int iChannel, string strName, string strMessage, int iHours, int iAccId)
        {
            Operations.Cl2Rc_ChatBan.SendRequest(this, iChannel, strName, strMessage, iHours, iAccId, null);
        }

        /// <summary>
        /// Returns false before Init has set a peer. A refused request is logged and reported
        /// through the return value, not thrown.
        /// </summary>
        public bool                 RequestOperation(EType eType, MMO.Common.IOperationHandler handler, Action<MMO.Common.IOperationHandler, MMO.Common.EOpRet> finishCallback, bool bReliable = false)
        {
            if (m_peer == null)
                return false;

            bool result = m_peer.OpManager.RequestOperation(eType, handler, finishCallback, bReliable);
            if (!result)
                Debug.Log("Invalid operation request! "+eType.ToString());

            return result;
        }

        public void                 DebugReturn(DebugLevel level, string message)
        {
            Debug.Log(level.ToString() + " : " + message);
        }

        /// <summary>
        /// Events that cannot be read, or whose type Instance does not map, are logged and dropped.
        /// </summary>
        public void                 OnEvent(EventData eventData)
        {
            IEventHandler report = EventDataReader.ReadData(this, eventData.Code, eventData.Parameters);
            if (report != null)
                report.Exec();
            else
                Debug.LogError("RC_NET: Invalid reading event data! Event:" + ((EDataType)eventData.Code).ToString());
            return;
        }

        public void                 OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
        {
            // Operation and return codes are cast straight to EType and ReturnCode, so both enums
            // must keep the server's numbering.
            m_peer.OpManager.OnOperationResponsed((EType)operationResponse.OperationCode, operationResponse.Parameters, (MMO.Common.ReturnCode)operationResponse.ReturnCode);
        }

        /// <summary>
        /// Linear search by item instance id. Returns null when not found; needs Items to be set.
        /// </summary>
        public item FindItem(int itemId)
        {
            foreach (var it in Items)
                if (it.id.Value == itemId)
                    return it;

            return null;
        }

        // A vehicle or hat bought: the gold and money left, and its item whole, as many parts as it takes
        // to craft it (the parts had are that item)
        public void OnItemBought(int golds, int money, int itemId, int vehicleId, int customItemId, int parts)
        {
            // Gold and money are set first, so their change callbacks run before Items is touched.
            Golds = golds;
            Money = money;
            item had = FindItem(itemId);
            if (had != null)
            {
                // The count is never lowered. For example, with 10 parts needed, a count of 3
                // becomes 10 and a count of 12 stays 12.
                had.count.Value = Math.Max(had.count.Value, parts);
                return;
            }
            SItemInfo info = new SItemInfo();
            info.m_vehicleId = vehicleId;
            // -1 marks the new entry as not being a weapon.
            info.m_weaponId = -1;
            info.m_customItemId = customItemId;
            info.m_count = parts;
            Items.Add(info.ToDbItem(itemId));
        }

        /// <summary>
        /// Only connect and the listed disconnect codes change state; other status codes are
        /// ignored. Any disconnect also drops the group.
        /// </summary>
        public void                 OnStatusChanged(StatusCode statusCode)
        {
            switch(statusCode)
            {
                case StatusCode.Connect:
                    {
                        ConnectState = ERcConnectState.CONNECT;
                        m_listener.OnConnect();
                        break;
                    }
                    case StatusCode.Disconnect:
                    case StatusCode.DisconnectByServerLogic:
                    case StatusCode.DisconnectByServer:
                    case StatusCode.DisconnectByServerUserLimit:
                    case StatusCode.TimeoutDisconnect:
                    {
                        ConnectState = ERcConnectState.DISCONNECT;
                        Group = null;
                        m_listener.OnDisconnect(statusCode);
                        break;
                    }
            }
        }

        /// <summary>
        /// An unknown channel gets a fresh list that is not stored, so adding to it keeps nothing.
        /// </summary>
        public List<SChatMessage> GetChatMessages(int iChannelId)
        {
            List<SChatMessage> arMessage;
            if (m_arChatMessages.TryGetValue(iChannelId, out arMessage) == true)
                return arMessage;

            return new List<SChatMessage>();
        }

        /// <summary>
        /// Maps event types to handlers. Types not listed give null, which OnEvent logs.
        /// </summary>
        IEventHandler                                                                               IEventDataDb.Instance(EDataType type)
        {
            switch (type)
            {
                    case EDataType.Rc2Cl_JoinGame:
                        return new MMO.Common.NetData.EventHandler<Rc2Cl_JoinGame>(OnEvent_Rc2Cl_JoinGame);
                    case EDataType.Rc2Cl_StartSale:
                        return new MMO.Common.NetData.EventHandler<Rc2Cl_StartSale>(OnEvent_Rc2Cl_StartSale);
                    case EDataType.Rc2Cl_ChatMessage:
                        return new MMO.Common.NetData.EventHandler<Rc2Cl_ChatMessage>(OnEvent_Rc2Cl_ChatMessage);
                    case EDataType.Rc2Cl_AddFriendRequest:
                        return new MMO.Common.NetData.EventHandler<Rc2Cl_AddFriendRequest>(OnEvent_Rc2Cl_AddFriendRequest);
                    case EDataType.Rc2Cl_ChangeFriendState:
                        return new MMO.Common.NetData.EventHandler<Rc2Cl_ChangeFriendState>(OnEvent_Rc2Cl_ChangeFriendState);
                    case EDataType.Rc2Cl_ChangeGroupState:
                        return new MMO.Common.NetData.EventHandler<Rc2Cl_ChangeGroupState>(OnEvent_Rc2Cl_ChangeGroupState);
                    case EDataType.Rc2Cl_GroupRequest:
                        return new MMO.Common.NetData.EventHandler<Rc2Cl_GroupRequest>(OnEvent_Rc2Cl_GroupRequest);
                    case EDataType.Rc2Cl_ChangeItemUpgrade:
                        return new MMO.Common.NetData.EventHandler<Rc2Cl_ChangeItemUpgrade>(OnEvent_Rc2Cl_ChangeItemUpgrade);
                    case EDataType.Rc2Cl_UpdateStaticDb:
                        return new MMO.Common.NetData.EventHandler<Rc2Cl_UpdateStaticDb>(OnEvent_Rc2Cl_UpdateStaticDb);
                    case EDataType.Rc2Cl_QuestionTask:
                        return new MMO.Common.NetData.EventHandler<Rc2Cl_QuestionTask>(OnEvent_Rc2Cl_QuestionTask);
                    case EDataType.Rc2Cl_UpdateClanInfo:
                        return new MMO.Common.NetData.EventHandler<Rc2Cl_UpdateClanInfo>(OnEvent_Rc2Cl_UpdateClanInfo);
            }

            return null;
        }

        private void                OnEvent_Rc2Cl_StartSale(Rc2Cl_StartSale data)
        {
            // Each sale replaces the previous SalesInfo, so only the latest token is kept.
            SalesInfo = new SalesInfo();
            SalesInfo.token = data.m_saleToken;
            SalesInfo.vehicleId = data.m_vehicleId;
            if (OnStartSales != null)
                OnStartSales(data.m_saleToken, data.m_vehicleId);
        }
        
        private void                OnEvent_Rc2Cl_JoinGame(Rc2Cl_JoinGame data)
        {
            if (OnRequestJoinGame != null)
                OnRequestJoinGame(data.m_host, data.m_levelName);
        }
        
        private void                OnEvent_Rc2Cl_ChatMessage(Rc2Cl_ChatMessage data)
        {
            SChatMessage msg = new SChatMessage();
            msg.m_iAccId = data.m_messagerAccId;
            msg.m_iChannelId = data.m_channelId;
            msg.m_strName = data.m_name;
            msg.m_strMessage = data.m_message;
            msg.m_iMessageId = data.m_messageId;
            msg.m_iAccountType = data.m_accountType;
            msg.m_eType = (EChatMessageType)data.m_messageType;
            msg.m_isVip = data.m_isVip != 0;
            msg.m_accLevel = data.m_level;

            // m_time is read as a minute of the UTC day. Its distance from the current UTC minute
            // is applied to local now, to show the message at local clock time.
            DateTime nowTime = System.DateTime.UtcNow;
            uint iMinute = (uint)((nowTime.Hour * 60) + nowTime.Minute);
            DateTime calculateTime = System.DateTime.Now.AddMinutes(data.m_time - iMinute);
            // Minutes are padded to two digits but hours are not, giving for example "9:05".
            msg.m_strTime = calculateTime.Hour.ToString() + ":" + ((calculateTime.Minute < 10) ? "0" : "") + calculateTime.Minute.ToString();

            // Only personal messages are stored and marked unread; all others only reach the
            // callback.
            if (data.m_messageType == (int)EChatMessageType.CMG_PERSONAL)
            {
                List<SChatMessage> arMessages = null;
                if (m_arChatMessages.TryGetValue(data.m_channelId, out arMessages) == false)
                {
                    arMessages = new List<SChatMessage>();
                    m_arChatMessages.Add(data.m_channelId, arMessages);
                }
                // The server's message id is replaced by the position in the channel list, so
                // stored ids run 0, 1, 2 per channel.
                msg.m_iMessageId = arMessages.Count;
                arMessages.Add(msg);

                m_arNewMessagesInChannels.Add(data.m_channelId);
            }

            if (OnChatMessageResponce != null)
                OnChatMessageResponce(msg);
        }

        private void                OnEvent_Rc2Cl_AddFriendRequest(Rc2Cl_AddFriendRequest data)
        {
            if (OnAddFriendRequest != null)
                OnAddFriendRequest(data);
        }

        /// <summary>
        /// Friends must be set. A known friend is updated in place. An unknown one is added only
        /// when m_friend is set. The callback fires in every case.
        /// </summary>
        private void                OnEvent_Rc2Cl_ChangeFriendState(Rc2Cl_ChangeFriendState data)
        {
            bool updated = false;
            foreach (var it in Friends)
            {
                if (it.id == data.m_friendId)
                {
                    it.name = data.m_name;
                    it.online = data.m_online;
                    updated = true;
                    break;
                }
            }

            if (!updated)
                    if(data.m_friend)
                        Friends.Add(new FriendInfo() { id = data.m_friendId, name = data.m_name, online = data.m_online });
            if (OnChangeFriendState != null)
                OnChangeFriendState(data);
        }

        private void                OnEvent_Rc2Cl_ChangeGroupState(Rc2Cl_ChangeGroupState data)
        {
            // Without a group only GS_CREATE makes one, and any other command is ignored. With a
            // group, GS_CLOSE drops it and the rest go to the group. The callback runs after this,
            // whatever happened.
            if (Group == null)
            {
                if ((EGroupStateCommand)data.m_state == EGroupStateCommand.GS_CREATE)
                    Group = new Group(data.m_accId, data.m_name);
            }
            else
            {
                if((EGroupStateCommand)data.m_state == EGroupStateCommand.GS_CLOSE)
                    Group = null;
                else
                    Group.ProcessRcEvent(data);
            }

            if (OnChangeGroupState != null)
            {
                OnChangeGroupState(data);
            }
        }

        private void                OnEvent_Rc2Cl_GroupRequest(Rc2Cl_GroupRequest data)
        {
            if (OnGroupRequest != null)
                OnGroupRequest(data);
        }

        private void                OnEvent_Rc2Cl_ChangeItemUpgrade(Rc2Cl_ChangeItemUpgrade data)
        {
            // The callback runs before the item's upgrade levels are copied, so handlers reading
            // Items still see the old levels.
            if (OnChangeItemUpgrade != null)
                OnChangeItemUpgrade(data);

            foreach (var it in Items)
            {
                if (it.id.Value == data.m_itemId)
                {
                    it.upgrade_armor.Value  = (int)data.m_upgradeArmor;
                    it.upgrade_engine.Value = (int)data.m_upgradeEngine;
                    it.upgrade_gun.Value    = (int)data.m_upgradeGun;
                    it.upgrade_tower.Value  = (int)data.m_upgradeTower;
                    it.upgrade_track.Value  = (int)data.m_upgradeTrack;
                    break;
                }
            }
        }

        private void                OnEvent_Rc2Cl_UpdateStaticDb(Rc2Cl_UpdateStaticDb data)
        {
            // The replicated tables are cleared and refilled in place, so code holding these
            // objects sees the new rows. Only bullet, interactor, vehicle and weapon come from the
            // server.
            StaticData.Data.ReplicateTables local = StaticDb.Instance.GetReplicationTables();

            local.bullet.Clear();
            foreach (var it in data.m_replication.bullet)
                local.bullet.Add(it.Key, it.Value);

            local.interactor.Clear();
            foreach (var it in data.m_replication.interactor)
                local.interactor.Add(it.Key, it.Value);

            local.vehicle.Clear();
            foreach (var it in data.m_replication.vehicle)
                local.vehicle.Add(it.Key, it.Value);

            local.weapon.Clear();
            foreach (var it in data.m_replication.weapon)
                local.weapon.Add(it.Key, it.Value);
        }

        private void                OnEvent_Rc2Cl_QuestionTask(Rc2Cl_QuestionTask task)
        {
            // Tasks stays null until the first task arrives; after that tasks are only added here.
            if (Tasks == null)
                Tasks = new List<Rc2Cl_QuestionTask>();
            Tasks.Add(task);
            if (OnServerQuestionTask != null)
                OnServerQuestionTask(task);
        }

        private void                OnEvent_Rc2Cl_UpdateClanInfo(Rc2Cl_UpdateClanInfo data)
        {
            if (ClanId == -1 && data.m_clanId > 0)
            {
                //значит клан только добавился, потому выбыдаем
                m_peer.Disconnect();
                return;
            }
            // ClanInfo is cleared until the clan info answer comes back, so IsClanLeader and clan
            // VIP read false in between.
            ClanId = data.m_clanId;
            ClanInfo = null;
            Operations.Cl2Rc_GetClanInfo.SendRequest(this, data.m_clanId);
        }
    }
}
