/*
 * Handles gold purchase requests in the local game, using the balances held by PeerLocalServer. A
 * positive m_iGolds asks for one of five fixed packages paid for in money. Otherwise the request
 * token is compared with hashes of the peer token joined with fixed suffixes, and a match credits
 * the balance. Each successful change is saved through WriteToDb before the response carries the
 * new balances. Every path returns EOpRet.Success, and the real outcome is in Response.m_bSuccess.
 */
using MMO.Common;
using MMO.Common.Operations;
using System;


namespace MMO.Client.Unity.LocalGame.RC
{
    public class Cl2Sv_BuyGolds : MMO.Common.Operations.Cl2Sv_BuyGolds
    {
        internal PeerLocalServer SvPeer { get; set; }
        public Cl2Sv_BuyGolds(PeerLocalServer peer)
        {
            SvPeer = peer;
        }

        public override IOperationHandler CreateHandler()
        {
            return new Handler(SvPeer);
        }

        public class Handler : SvBaseOperationHandler<Request, Response, PeerLocalServer>
        {
            /// <summary>
            /// Static, so one lock is shared by all handler instances. Only the token credit path
            /// takes it.
            /// </summary>
            private static Object m_transactionLock = new Object();

            internal Handler(PeerLocalServer peer)
                : base(peer)
            {
                
            }

            public override EOpRet OnStart()
            {
                try
                {
                    // On the package path, the requested amount picks a row. For example, 2500
                    // costs 250 money and adds 750 gold, so balances of 300 money and 0 gold
                    // become 50 and 750.
                    if (Request.m_iGolds > 0)
                    {
                        if (Request.m_iGolds == 2500 && Peer.m_money >= 250)
                        {
                            Peer.AddMoney(-250);
                            Peer.AddGold(750);
                            Peer.WriteToDb();

                            Response.m_bSuccess = true;
                            Response.m_iGolds = Peer.m_gold;
                            Response.m_iMoney = Peer.m_money;

                            return EOpRet.Success;
                        }

                        // The rows are checked one by one, and at most one can match because the
                        // requested amounts differ. For example, 7500 needs at least 650 money and
                        // adds 2000 gold.
                        if (Request.m_iGolds == 7500 && Peer.m_money >= 650)
                        {
                            Peer.AddMoney(-650);
                            Peer.AddGold(2000);
                            Peer.WriteToDb();

                            Response.m_bSuccess = true;
                            Response.m_iGolds = Peer.m_gold;
                            Response.m_iMoney = Peer.m_money;

                            return EOpRet.Success;
                        }

                        if (Request.m_iGolds == 25000 && Peer.m_money >= 2000)
                        {
                            Peer.AddMoney(-2000);
                            Peer.AddGold(7000);
                            Peer.WriteToDb();

                            Response.m_bSuccess = true;
                            Response.m_iGolds = Peer.m_gold;
                            Response.m_iMoney = Peer.m_money;

                            return EOpRet.Success;
                        }
                        if (Request.m_iGolds == 75000 && Peer.m_money >= 5400)
                        {
                            Peer.AddMoney(-5400);
                            Peer.AddGold(20000);
                            Peer.WriteToDb();

                            Response.m_bSuccess = true;
                            Response.m_iGolds = Peer.m_gold;
                            Response.m_iMoney = Peer.m_money;

                            return EOpRet.Success;
                        }
                        if (Request.m_iGolds == 250000 && Peer.m_money >= 16500)
                        {
                            Peer.AddMoney(-16500);
                            Peer.AddGold(70000);
                            Peer.WriteToDb();

                            Response.m_bSuccess = true;
                            Response.m_iGolds = Peer.m_gold;
                            Response.m_iMoney = Peer.m_money;

                            return EOpRet.Success;
                        }

                        // An amount that is not in the table, or a balance below that row's price,
                        // fails and leaves both balances unchanged.
                        Response.m_bSuccess = false;

                        return EOpRet.Success;
                    }

                    // Each expected token is the hash of the peer token followed by a suffix. A
                    // request matches only if its token equals one of these hashes exactly.
                    String strToken2 = Common.Utils.String.Hash(Peer.Token + "500");
                    String strToken3 = Common.Utils.String.Hash(Peer.Token + "1200");
                    String strToken4 = Common.Utils.String.Hash(Peer.Token + "2500");
                    String strToken41 = Common.Utils.String.Hash(Peer.Token + "6500");
                    String strToken5 = Common.Utils.String.Hash(Peer.Token + "14000");
                    String strToken6 = Common.Utils.String.Hash(Peer.Token + "777");
                    String strToken7 = Common.Utils.String.Hash(Peer.Token + "888");

                    // The checks run in order and a later match overwrites an earlier one. An
                    // iGolds of 0 after them means no token matched.
                    int iGolds = 0;

                    if (strToken2 == Request.m_strToken) iGolds = 500;
                    if (strToken3 == Request.m_strToken) iGolds = 1200;
                    if (strToken4 == Request.m_strToken) iGolds = 2500;
                    if (strToken41 == Request.m_strToken) iGolds = 6500;
                    if (strToken5 == Request.m_strToken) iGolds = 14000;

                    if (strToken6 == Request.m_strToken) iGolds = 777;
                    if (strToken7 == Request.m_strToken) iGolds = 888;

                    // The 777 token takes its own branch: it adds 250 gold and 100 money instead
                    // of crediting iGolds.
                    if (strToken6 == Request.m_strToken)
                    {
                        Peer.AddGold(250);
                        Peer.AddMoney(100);
                        Peer.WriteToDb();

                        Response.m_bSuccess = true;
                        Response.m_iGolds = Peer.m_gold;
                        Response.m_iMoney = Peer.m_money;

                    }
                    else
                    {
                        // A token that matched nothing fails without touching the balances or
                        // PlayerPrefs.
                        if (iGolds == 0)
                        {
                            Response.m_bSuccess = false;

                            return EOpRet.Success;
                        }

                        lock (m_transactionLock)
                        {
                            // The matched amount is added to money. For example, the 1200 token
                            // raises money from 50 to 1250 while gold stays the same.
                            Peer.AddMoney(iGolds);
                            Peer.WriteToDb();

                            Response.m_bSuccess = true;
                            Response.m_iGolds = Peer.m_gold;
                            Response.m_iMoney = Peer.m_money;
                        }
                        
                    }

                    
                }
                catch (Exception)
                {
                    // Any exception reports failure along with the balances as they stand, which
                    // may already include a change made before the throw.
                    Response.m_bSuccess = false;
                    Response.m_iGolds = Peer.m_gold;
                    Response.m_iMoney = Peer.m_money;
                }

                return EOpRet.Success;
            }
        }
    }
}
