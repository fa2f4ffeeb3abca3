/*
 * Handles a pickup request in the local game. It looks up the picked weapon among the items the
 * peer has spawned. It then sends the client a property change on avatar 0 that puts that weapon
 * id in the requested slot. AvatarItem turns the "$weapon_<slot>" property into a slot change.
 */
using MMO.Common;
using MMO.Common.NetData;
using System;
using MMO.Common.Operations;

namespace MMO.Client.Unity.LocalGame.SV
{
    public class TryPickUp : MMO.Common.Operations.TryPickUp
    {
        internal PeerLocalServer SvPeer { get; set; }

        public TryPickUp(PeerLocalServer peer)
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
                ItemPropertiesChanged propsCh = new ItemPropertiesChanged();
                {
                    propsCh.m_itemId = 0;
                    propsCh.m_itemType = (int)EItemType.Avatar;
                    // A fresh NextItemId serves as the revision number, so each change carries a
                    // higher revision than the previous one.
                    propsCh.m_revisionId = Peer.NextItemId;

                    propsCh.m_newValues = new ItemCustomProperties();
                    // Slot 1 gives the key "$weapon_1". The indexer throws KeyNotFoundException
                    // when the weapon item id was never added through AddSvItem.
                    propsCh.m_newValues.SetInt(
                        String.Concat(
                            "$weapon_", Request.m_weaponSlotId.ToString()),
                            Peer.Items[Request.m_weaponItemId].m_replication.m_weaponId);
                }
                // The event is queued and reaches the client on the next Service pass of the peer.
                Peer.SendEvent2Client(propsCh);

                Response.m_bSuccess = true;

                return EOpRet.Success;
            }
        }
    }
}
