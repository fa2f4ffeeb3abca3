/*
 * Answers the login request in the local game with a fixed offline profile. The profile uses the
 * peer's token and stored balances, has no friends, clan or account type, and has zero xp and
 * account id. It also holds a single vehicle with id 0 and no upgrades. Nothing in the request is
 * read, so every login gets the same profile apart from the balances.
 */
using MMO.Common;
using MMO.Common.Operations;
using System.Collections.Generic;

namespace MMO.Client.Unity.LocalGame.RC
{
    public class Login : MMO.Common.Operations.Login
    {
        internal PeerLocalServer SvPeer { get; set; }
        public Login(PeerLocalServer peer)
        {
            SvPeer = peer;
        }

        public override IOperationHandler CreateHandler()
        {
            return new Handler(SvPeer);
        }

        public class Handler : SvBaseOperationHandler<Request, Response, PeerLocalServer>
        {
            internal Handler(PeerLocalServer peer)
                : base(peer)
            {
            }

            public override EOpRet OnStart()
            {
                Response.m_eLoginType = ELoginType.LoginType_Base;
                Response.m_iAccontId = 0;
                // This is the peer's Token, the same value the purchase handler hashes when it
                // checks tokens.
                Response.m_strConnectionToken = Peer.Token;
                Response.m_iGolds = Peer.m_gold;

                // Empty collections rather than nulls, so code reading the response can enumerate
                // them directly.
                Response.m_vehicles = new Dictionary<int, MMO.Common.Operations.SItemInfo>();
                Response.m_friends = new Dictionary<int, string>();
                Response.m_friendsStates = new Dictionary<int, byte>();
                Response.m_strUserName = "LP";

                Response.m_xp = 0;
                Response.m_iMoney = Peer.m_money;

                Response.m_iAccountType = 0;

                Response.m_iChatBannedMinutesTime = 0;

                Response.m_iSelectedVechicleId = 0;

                Response.m_iAccontCreateSecondsTime = 0;

                Response.m_vipEndSecondsTime = 100000000;

                // Set to -1 here, and no clan data is sent alongside it.
                Response.m_clanId = -1;

                Response.m_sales = new SalesInfo();

                // The single vehicle entry is keyed 0, matching m_iSelectedVechicleId, and its
                // upgrade levels, weapon and custom item are all 0.
                SItemInfo info = new SItemInfo();
                info.m_vehicleId = 0;
                info.m_upgradeArmor = 0;
                info.m_upgradeEngine = 0;
                info.m_upgradeTower = 0;
                info.m_upgradeTrack = 0;
                info.m_upgradeGun = 0;
                info.m_weaponId = 0;
                info.m_customItemId = 0;
                Response.m_vehicles.Add(0, info);

                return EOpRet.Success;
            }
        }
    }
}
