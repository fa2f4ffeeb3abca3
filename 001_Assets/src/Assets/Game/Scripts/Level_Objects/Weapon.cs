/*
 * Scene object for a weapon item. When an item attaches, it spawns the weapon's model under
 * m_pivot, and its trigger tells players who enter or leave it that they are inside or outside its
 * pickup area.
 */
using ExitGames.Client.Photon;
using MMO.Client.Unity.Items;
using MMO.Client.Unity;
using MMO.DbProxy.StaticData;
using UnityEngine;
using Core.Weapon;

namespace LevelObjects
{
    public class Weapon : ItemView
    {
        public Transform m_pivot;

        /// <summary>
        /// Expects Item to be a weapon item and returns that item's database record.
        /// </summary>
        public StaticData.weapon Record
        {
            get
            {
                MMO.Client.Unity.Items.Weapon wp = Item as MMO.Client.Unity.Items.Weapon;
                return wp.DbRecord;
            }
        }

        protected override void OnAttachItem()
        {
            MMO.Client.Unity.Items.Weapon wp = Item as MMO.Client.Unity.Items.Weapon;
            // The factory's weapon list is indexed by the record id, so that id must be a valid
            // index whose entry has a view prefab.
            WeaponView wv = Instantiate(Factory.Instance.m_weapons[wp.DbRecord.id.Value].m_viewPref);
            wv.transform.parent = m_pivot;
            wv.transform.localPosition = Vector3.zero;
            // The local transform is reset after parenting, using each view's own spawn angles for
            // rotation.
            wv.transform.localRotation = Quaternion.Euler(wv.m_spawnElerAngles.x, wv.m_spawnElerAngles.y, wv.m_spawnElerAngles.z);
            wv.transform.localScale = Vector3.one;
        }

        protected override void OnDetachItem()
        {
            if (Core.Game.Instance.Rules.LocalPlayer == null)
                return;

            Core.Game.Instance.Rules.LocalPlayer.OnExitFromPickUpArea(this);
        }

        /// <summary>
        /// The rules may already be cleared when the scene unloads, so both the rules and the local
        /// player are checked before the player is told to leave the pickup area.
        /// </summary>
        void OnDestroy()
        {
            if (Core.Game.Instance.Rules == null)
                return;

            if (Core.Game.Instance.Rules.LocalPlayer == null)
                return;

            Core.Game.Instance.Rules.LocalPlayer.OnExitFromPickUpArea(this);
        }

        void OnTriggerEnter(Collider col)
        {
            if (col == null)
                return;

            // Only a collider whose own game object carries a Player counts; colliders on a
            // player's child objects do not.
            Player pl = col.GetComponent<Player>();

            if (pl == null)
                return;

            pl.OnEnterToPickUpArea(this);
        }


        void OnTriggerExit(Collider col)
        {
            if (col == null)
                return;

            Player pl = col.GetComponent<Player>();

            if (pl == null)
                return;

            pl.OnExitFromPickUpArea(this);
        }
    }
}
