/*
 * Drives the local robot. Init attaches the item, creates the PlayerMovement, points the scene's
 * Camera3d at this transform and builds the weapon controllers, rebuilding them whenever the item
 * reports a weapon change. Each frame Update turns the move, sprint and jump inputs into movement
 * requests, pumps the movement, then UpdateFire fires, stops or reloads the active weapon. The
 * weapon areas the robot stands in are kept in a list that ActivePickUpBonuses exposes.
 */
using System;
using System.Collections.Generic;
using Core;
using Core.Weapon;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.Weapon;
using MMO.Common.Operations;
using UnityEngine;
using Utils.Joystick;

namespace LevelObjects
{
    // The local robot: the player's stick and buttons drive it and fire its weapons, one weapon
    // controller for each weapon of its inventory, mounted on the slot of its view
    public class Player : ItemView
    {
        // walking speed, of the stick's; "sprint" runs at full speed
        private const float c_walk = 0.6f;

        public CharacterController m_controller;

        private PlayerMovement m_movement;
        private List<WeaponController> m_weapons = new List<WeaponController>();
        /// <summary>
        /// Holds no duplicates, because OnEnterToPickUpArea adds a weapon only once, so one exit
        /// removes it.
        /// </summary>
        private List<Weapon> m_pickUps = new List<Weapon>();

        public Action onChangeActiveWeapon;

        public WeaponController ActiveWeapon { get; private set; }

        public IEnumerable<WeaponController> WeaponControllers { get { return m_weapons; } }

        // the dropped weapons whose area the robot is in
        public IEnumerable<Weapon> ActivePickUpBonuses { get { return m_pickUps; } }

        public Camera3d Camera3d { get; private set; }

        public bool FPSCamMode { get { return Camera3d != null && Camera3d.FirstPersonMode; } }

        public float HpProgress
        {
            get
            {
                object hp = Item.Property["hp"];
                object hpMax = Item.Property["hp.max"];
                // Falls back to 1 unless both properties are ints and the max is positive, so a
                // missing property or a zero max cannot divide by zero; hp 30 of 120 gives 0.25.
                return hp is int && hpMax is int && (int)hpMax > 0 ? (int)hp / (float)(int)hpMax : 1f;
            }
        }

        public void Init(MyItem item)
        {
            AttachItem(item);
            transform.position = item.Position;
            m_movement = new PlayerMovement();
            m_movement.Init(this, m_controller);
            MovementCtrl = m_movement;

            // Only the first Camera3d found follows this robot; without one, the view mode only
            // hides or shows the body.
            Camera3d = FindObjectOfType<Camera3d>();
            if (Camera3d != null)
                Camera3d.Target = transform;

            UpdateWeapons();
            // The controllers are rebuilt on every weapon change; OnDestroy removes this handler.
            item.onChangeWeapon += UpdateWeapons;
            item.Teleported += OnItemTeleported;
        }

        private void OnItemTeleported()
        {
            // A teleport moves only the transform here; the movement is not told.
            transform.position = Item.Position;
        }

        public void OnEnterToPickUpArea(Weapon weapon)
        {
            if (!m_pickUps.Contains(weapon))
                m_pickUps.Add(weapon);
        }

        public void OnExitFromPickUpArea(Weapon weapon)
        {
            m_pickUps.Remove(weapon);
        }

        // a controller for each weapon of the inventory, on the mount of its slot
        private void UpdateWeapons()
        {
            // The first pass collects each inventory weapon that has a mount and a prefab and
            // makes controllers only for the new ones. The second pass destroys controllers whose
            // weapon has left. Swapping slot 2's weapon keeps slot 1's controller and replaces
            // slot 2's.
            MyItem item = (MyItem)Item;
            List<BaseWeapon> weapons = new List<BaseWeapon>();
            foreach (KeyValuePair<int, MMO.Common.InventorySlot> pair in item.Inventory.Slots)
            {
                BaseWeapon weapon = ((InventorySlot)pair.Value).Weapon;
                WeaponSlot mount = View.GetWeaponSlot(pair.Key);
                // Skips empty slots, slots the view has no mount for, and ids past the factory's
                // weapon array or with no prefab there.
                if (weapon == null || mount == null || weapon.Id >= Factory.Instance.m_weapons.Length || Factory.Instance.m_weapons[weapon.Id] == null)
                    continue;
                weapons.Add(weapon);
                // Matches on the BaseWeapon reference, so an existing controller survives a
                // rebuild.
                if (m_weapons.Exists(w => w.BaseWeapon == weapon))
                    continue;
                WeaponController controller = Instantiate(Factory.Instance.m_weapons[weapon.Id], mount.transform);
                controller.Init(weapon, mount, this);
                m_weapons.Add(controller);
            }
            // FindAll returns a separate list, so removing from m_weapons inside this loop is
            // allowed.
            foreach (WeaponController controller in m_weapons.FindAll(w => !weapons.Contains(w.BaseWeapon)))
            {
                m_weapons.Remove(controller);
                // Clearing it lets the last step select the first remaining controller.
                if (ActiveWeapon == controller)
                    ActiveWeapon = null;
                Destroy(controller.gameObject);
            }
            if (ActiveWeapon == null && m_weapons.Count > 0)
                SetActiveWeapon(m_weapons[0]);
        }

        public void SetActiveWeapon(WeaponController weapon)
        {
            // Picking the current weapon again sends nothing to the server.
            if (ActiveWeapon == weapon)
                return;
            if (ActiveWeapon != null)
                ActiveWeapon.UnEquipped();
            ActiveWeapon = weapon;
            // Mounts on the view's active-weapon point when there is one, otherwise on the
            // weapon's own slot.
            weapon.Equipped(View.m_activeWeapon != null ? View.m_activeWeapon.transform : weapon.Slot.transform, ~0);
            MMO.Client.Unity.Operations.Cl2Sv_ChangeActiveWeapon.SendRequest(Item.Game, weapon.Id);
            if (onChangeActiveWeapon != null)
                onChangeActiveWeapon();
        }

        public void SetViewMode(bool firstPerson)
        {
            if (Camera3d != null)
                Camera3d.FirstPersonMode = firstPerson;
            View.HideBody(firstPerson);
        }

        public void OnChangeViewMode()
        {
            SetViewMode(!FPSCamMode);
        }

        private void Update()
        {
            if (m_movement == null)
                return;

            // the stick: its direction is the heading, its length the speed
            Vector4 move = Joystick.GetValue("move");
            // The stick length is clamped to 1 and scaled by 0.6 unless sprint is held. Stick
            // (0.6, 0.8) gives 1 × 0.6 = 0.6 walking and 1 with sprint; (1, 1) has length 1.41 and
            // clamps to 1.
            float power = Mathf.Min(1f, new Vector3(move.x, move.y, 0f).magnitude) * (Joystick.GetValue("sprint").x > 0f ? 1f : c_walk);
            // A resting stick leaves the heading alone; Atan2(0, 0) would turn the robot to face
            // 0.
            if (power > 0.01f)
            {
                // The heading is in radians from the stick's up direction toward its right, so
                // stick (1, 0) gives π/2 and a look vector of (1, 0, 0).
                float heading = Mathf.Atan2(move.x, move.y);
                m_movement.RequestRotate(heading);
                m_movement.RequestLoock(new Vector3(Mathf.Sin(heading), 0f, Mathf.Cos(heading)));
            }
            // Sent every frame, with 0 when the stick rests.
            m_movement.RequestMove(power);
            if (Joystick.GetValue("jump").x > 0f)
                m_movement.RequestJump();
            m_movement.Update();

            UpdateFire();
        }

        private void LateUpdate()
        {
            if (m_movement != null)
                m_movement.LateUpdate();
        }

        private void OnDestroy()
        {
            if (Item != null)
            {
                ((MyItem)Item).onChangeWeapon -= UpdateWeapons;
                Item.Teleported -= OnItemTeleported;
            }
        }

        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            if (m_movement != null)
                m_movement.OnControllerColliderHit(hit);
        }

        // "attack" held fires the active weapon at what is ahead; an empty magazine reloads from the storage
        private void UpdateFire()
        {
            WeaponController weapon = ActiveWeapon;
            if (weapon == null)
                return;

            // Aims at the point one weapon range straight ahead of the bullet spawn point.
            weapon.SetRayTargetPoint(weapon.BulletSpawnPoint.position + transform.forward * weapon.Range);
            if (Joystick.GetValue("attack").x > 0f)
                weapon.Attack();
            else if (weapon.IsInFire)
                weapon.EndFire();

            BaseWeapon baseWeapon = weapon.BaseWeapon;
            // Reloads only a weapon that has a magazine, has none left in it and has ammo in
            // storage. The server is told and the local state changes at once.
            if (baseWeapon.State != EWeaponState.Reload && baseWeapon.MaxBulletsCount > 0 && baseWeapon.CurrBulletsCount == 0 && baseWeapon.StorageBulletsCount > 0)
            {
                MMO.Client.Unity.Operations.Cl2Sv_ChangeWeaponState.SendRequest(Item.Game, baseWeapon.Id, (byte)weapon.Slot.Type, EWeaponState.Reload);
                baseWeapon.ChangeState(EWeaponState.Reload);
            }
            else if (baseWeapon.State == EWeaponState.Reload && baseWeapon.ReloadProgress >= 1f)
            {
                // Reload ends locally when progress reaches 1; no request is sent for this.
                baseWeapon.ChangeState(EWeaponState.Idle);
            }
        }
    }
}
