/*
 * Handles entering the world in the local game. It picks a random PlayerSpawnPoint and answers
 * with that position, fixed world bounds and a 20-unit tile size. It then queues events for the
 * client: the avatar's subscription with item id 0, its starting properties, one static weapon
 * item for each BonusGenerator that rolled a bonus, and a property change that puts weapon 14 in
 * slot 0. The weapon items are also registered with the peer so that TryPickUp can find them by
 * id. All of these events reach the client on the peer's next Service pass, after this response.
 */
using ExitGames.Client.Photon;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.Server.World.Objects;
using MMO.Client.Unity.World.Objects;
using UnityEngine;

namespace MMO.Client.Unity.LocalGame.SV
{
    public class EnterToWorld : MMO.Common.Operations.EnterToWorld
    {
        internal static int s_itemId = 0;
        internal PeerLocalServer SvPeer { get; set; }

        public EnterToWorld(PeerLocalServer peer)
        {
            SvPeer = peer;
        }

        public override IOperationHandler CreateHandler()
        {
            return new Handler(SvPeer);
        }

        public class Handler : SvBaseOperationHandler<Request, Response, PeerLocalServer>
        {
            internal Handler(PeerLocalServer peer) : base(peer)
            {
            }

            public override EOpRet OnStart()
            {
                // the avatar comes in at one of the level's spawn points
                PlayerSpawnPoint[] spawnPoints = GameObject.FindObjectsOfType<PlayerSpawnPoint>();
                // With no spawn points the avatar starts at the origin. Random.Range with ints
                // excludes its upper bound, so the index runs from 0 to Length-1.
                Vector3 spawn = spawnPoints.Length > 0 ? spawnPoints[Random.Range(0, spawnPoints.Length)].transform.position : Vector3.zero;

                Response.m_itemId = 0;
                Response.m_fPositionX = spawn.x;
                Response.m_fPositionY = spawn.y;
                Response.m_fPositionZ = spawn.z;

                Response.m_strWorldName = "local";

                // The corners sit at plus or minus 100000 on each axis, so any level position
                // falls inside them.
                Response.m_fBottomRightX = -100000;
                Response.m_fBottomRightY = 100000;
                Response.m_fBottomRightZ = -100000;

                Response.m_fTopLeftX = 100000;
                Response.m_fTopLeftY = -100000;
                Response.m_fTopLeftZ = 100000;

                Response.m_fTileDimensionsX = 20f;
                Response.m_fTileDimensionsY = 20f;
                Response.m_fTileDimensionsZ = 20f;

                // Item id 0 matches Response.m_itemId and the item id used by every later property
                // event for the avatar.
                ItemSubscribed itemSubscribed = new ItemSubscribed();
                {
                    itemSubscribed.m_interestAreaId = 0;
                    itemSubscribed.m_itemId = 0;
                    itemSubscribed.m_itemType = (int)EItemType.Avatar;

                    itemSubscribed.m_positionX = spawn.x;
                    itemSubscribed.m_positionY = spawn.y;
                    itemSubscribed.m_positionZ = spawn.z;
                    itemSubscribed.m_rotation = 0;

                    itemSubscribed.m_propertiesRevision = -1;

                    itemSubscribed.m_avatarsItemId = 1;

                    // The replication snapshot only sets the state to Idle and leaves its other
                    // fields at their defaults.
                    itemSubscribed.m_replication = new ItemReplicationSnapshot();
                    itemSubscribed.m_replication.m_state = (int)EAvatarState.Idle;
                }
                Peer.SendEvent2Client(itemSubscribed);

                // Sets the starting stats, each with a .max twin: for example hp is 400 of 400 and
                // move_speed is 10 of 100, which ItemView.MoveSpeed reads back as 10f.
                ItemProperties itemProps = new ItemProperties();
                {
                    itemProps.m_itemId = 0;
                    itemProps.m_itemType = (int)EItemType.Avatar;
                    itemProps.m_revisionId = 0;
                    itemProps.m_properties = new ItemCustomProperties();
                    itemProps.m_properties.SetInt("vehicleId", 0);
                    itemProps.m_properties.SetInt("parId", -1);
                    itemProps.m_properties.SetInt("hatId", -1);

                    itemProps.m_properties.SetInt("hp", 400);
                    itemProps.m_properties.SetInt("hp.max", 400);

                    itemProps.m_properties.SetInt("move_speed", 10);
                    itemProps.m_properties.SetInt("move_speed.max", 100);

                    itemProps.m_properties.SetInt("damage_mult", 1000);
                    itemProps.m_properties.SetInt("damage_mult.max", 1000);

                    itemProps.m_properties.SetInt("damage", 1000);
                    itemProps.m_properties.SetInt("damage.max", 1000);

                    itemProps.m_properties.SetInt("attack_cd", 10000);
                    itemProps.m_properties.SetInt("attack_cd.max", 10000);

                    itemProps.m_properties.SetInt("arm_h", 0);
                    itemProps.m_properties.SetInt("arm_h.max", 0);

                    itemProps.m_properties.SetInt("arm_b", 0);
                    itemProps.m_properties.SetInt("arm_b.max", 0);
                }
                Peer.SendEvent2Client(itemProps);

                foreach (BonusGenerator generator in GameObject.FindObjectsOfType<BonusGenerator>())
                {
                    // GenRandomBonus runs on every generator. A negative bonusId afterwards means
                    // nothing was rolled, and no item is sent for that generator.
                    generator.GenRandomBonus();

                    if (generator.bonusId >= 0)
                    {
                        StaticData.Bonuses.Bonus bonus = StaticData.Bonuses.BonusDb.m_bonuses[generator.bonusId];
                        
                        ItemSubscribed weaponItem = new ItemSubscribed();
                        {
                            weaponItem.m_interestAreaId = 0;
                            // The item id and m_avatarsItemId each draw a new NextItemId, so they
                            // differ; on a fresh counter they are 10000 and 10001.
                            weaponItem.m_itemId = Peer.NextItemId;
                            weaponItem.m_itemType = (int)EItemType.Static;

                            weaponItem.m_positionX = generator.Pos.x;
                            weaponItem.m_positionY = generator.Pos.y;
                            weaponItem.m_positionZ = generator.Pos.z;
                            weaponItem.m_rotation = generator.RotEuler.y;


                            weaponItem.m_propertiesRevision = -1;

                            weaponItem.m_avatarsItemId = Peer.NextItemId;

                            weaponItem.m_replication = new ItemReplicationSnapshot();
                            weaponItem.m_replication.m_state = (int)EWeaponState.Idle;
                            // The item's weapon id comes from the rolled bonus's weapon record,
                            // and the Weapon item class later loads its static record by this id.
                            weaponItem.m_replication.m_weaponId = bonus.m_recordWeapon.id.Value;
                        }
                        // Registered before it is sent, so TryPickUp can resolve this id whenever
                        // the client asks.
                        Peer.AddSvItem(weaponItem);
                        Peer.SendEvent2Client(weaponItem);
                    }
                }

                // Sent last, after the avatar's subscription and properties, so the avatar already
                // exists on the client when this change arrives.
                ItemPropertiesChanged propsCh = new ItemPropertiesChanged();
                {
                    propsCh.m_itemId = 0;
                    propsCh.m_itemType = (int)EItemType.Avatar;
                    propsCh.m_revisionId = Peer.NextItemId;

                    propsCh.m_newValues = new ItemCustomProperties();
                    // AvatarItem turns this "$weapon_0" value of 14 into weapon 14 in slot 0.
                    propsCh.m_newValues.SetInt("$weapon_0", 14);
                }
                Peer.SendEvent2Client(propsCh);

                return EOpRet.Success;
            }
        }
    }
}
