/*
 * Base for scene objects that are mirrored with the server. It links a GameObject to a numeric id
 * and a rules type read from its UniqueId component. Synchronized state is read and written by
 * field name through reflection, and the special "$enabled" name toggles activity instead.
 * Subclasses react through OnPropertyChanged, OnEnabledChanged, HandleEvent and the other virtual
 * hooks. Start registers the object with the game listener after OnStart. ToSerialize flattens the
 * object into a wrapper that lists its sibling wrappers and its synchronized fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using MMO.Client.Unity.Items;
using MMO.Common;
using MMO.Common.World;
using MMO.Common.World.SceneObjectTypes;
using UnityEngine;
using MMO.Common.Mathv;
using MMO.Common.World.Rules;

namespace MMO.Client.Unity.World.Objects
{
    public abstract class SceneObjectWrapper : MonoBehaviour, ISceneObject
    {
        /// <summary>
        /// Property name that SetProperty handles by setting Enabled rather than looking up a
        /// field.
        /// </summary>
        const string Prop_Enabled = "$enabled";

        public string Type
        {
            get
            {
                return GetType().Name;
            }
        }

        /// <summary>
        /// -1 means not read yet. Id reads UniqueId once and caches it, so RebuildId must reset
        /// this field.
        /// </summary>
        [HideInInspector]
        int m_id = -1;
        public int Id
        {
            get
            {
                if (m_id == -1)
                {
                    m_id = GetComponent<UniqueId>().id;
                }
                return m_id;
            }
        }

        /// <summary>
        /// Not cached, so each read looks up the UniqueId component again.
        /// </summary>
        public virtual EGameRules RulesType
        {
            get { return GetComponent<UniqueId>().rulesId; }
        }

        public Vec3 Pos
        {
            get { return new Vec3(transform.position.x, transform.position.y, transform.position.z); }
        }
        public Vec3 RotEuler
        {
            get { return new Vec3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z); }
        }

        /// <summary>
        /// Nearest wrapper on an ancestor, starting from the parent. Other wrappers on the same
        /// GameObject do not count.
        /// </summary>
        public ISceneObject Parent
        {
            get
            {
                Transform t = transform.parent;
                while (t != null)
                {
                    SceneObjectWrapper wrapper = t.GetComponent<SceneObjectWrapper>();
                    if (wrapper != null)
                    {
                        return wrapper;
                    }
                    t = t.parent;
                }
                return null;
            }
        }

        public bool Updatable
        {
            get { return !gameObject.isStatic; }
        }

        /// <summary>
        /// Reads activeInHierarchy but writes with SetActive. Under an inactive parent the value
        /// stays false, so each set to true calls SetActive and OnEnabledChanged again.
        /// </summary>
        public bool Enabled
        {
            get { return gameObject.activeInHierarchy; }
            set
            {
                if (gameObject == null) return;
                if (gameObject.activeInHierarchy != value)
                {
                    gameObject.SetActive(value);
                    OnEnabledChanged();
                }
            }
        }

        public bool InReplication { get; set; }

        /// <summary>
        /// InReplication is cleared and OnStart runs before the object is announced to the game
        /// listener.
        /// </summary>
        public void Start()
        {
            InReplication = false;
            OnStart();
            NetGame.Instance.GameListener.OnSceneObjectAdded(this);
        }

        public void OnEnable()
        {
            OnObjEnable();
        }

        public void OnDisable()
        {
            OnObjDisable();
        }
        public void OnUpdate()
        {
        }

        public virtual void OnObjEnable()
        {
            
        }

        public virtual void OnObjDisable()
        {
            
        }

        public virtual void OnStart()
        {
        }

	    public virtual void OnSpawnLocalPlayer(MyItem avatar)
	    {
	    }

        public virtual void Init(Hashtable properties)
        {
        }

        public virtual void HandleEvent(int iEventId, Hashtable param)
        {
            
        }

        /// <summary>
        /// Finds public fields by name, whether or not they carry SynchProperty.
        /// </summary>
        public bool IsHaveProperty(string strName)
        {
            Type info = GetType();
            FieldInfo fInfo = info.GetField(strName);
            return fInfo != null;
        }

        /// <summary>
        /// "$enabled" expects a bool. Other names must match a public field, and the value must fit
        /// its type or the reflective SetValue throws. After a successful set, the value hook runs
        /// first and then the name-only hook. Returns false when no such field exists.
        /// </summary>
        public bool SetProperty(string strName, object val)
        {
            if (strName == Prop_Enabled)
            {
                Enabled = (bool)val;
                return true;
            }
            Type info = GetType();
            FieldInfo fInfo = info.GetField(strName);
            if (fInfo == null)
            {
                return false;
            }
            fInfo.SetValue(this, val);
            OnPropertyChangedWhithValue(strName, val);
            OnPropertyChanged(strName);
            return true;
        }

        protected virtual void OnPropertyChangedWhithValue(string strName, object val)
        {
        }

        protected virtual void OnPropertyChanged(string strName)
        {
        }

        /// <summary>
        /// Returns null both for a missing field and for a field whose value is null.
        /// </summary>
        public object GetProperty(string strName)
        {
            Type info = GetType();
            FieldInfo fInfo = info.GetField(strName);
            if (fInfo == null)
            {
                return null;
            }
            return fInfo.GetValue(this);
        }

        /// <summary>
        /// Removes every UniqueId on the GameObject, adds a fresh one with the next id, then clears
        /// and reloads the cached id.
        /// </summary>
        public void RebuildId()
        {
            if (gameObject.GetComponent<UniqueId>() != null)
            {
                UniqueId[] ar = gameObject.GetComponents<UniqueId>();
                foreach (UniqueId a in ar)
                {
                    DestroyImmediate(a);
                }
            }

            gameObject.AddComponent<UniqueId>().RebuildId();
            m_id = -1;
            m_id = Id;
        }

        /// <summary>
        /// Sibling wrappers on the same GameObject are listed by id, leaving out this one.
        /// </summary>
        public SceneObjectSerializeWrapper ToSerialize()
        {
            var sw = new SceneObjectSerializeWrapper();
            sw.id = Id;
            sw.rulesType = (int) RulesType;
            sw.enabled = Enabled;
            sw.parentId = (this.Parent == null) ? -1 : this.Parent.Id;
            sw.pos = Pos;
            sw.rot = RotEuler;
            sw.type = Type;
            sw.updatable = Updatable;

            sw.brothers = new List<int>();

            foreach (SceneObjectWrapper item in GetComponents<SceneObjectWrapper>())
            {
                if (this != item)
                {
                    sw.brothers.Add(item.Id);
                }
            }

            // Only public fields marked SynchProperty are written.
            List<SOPropertyWrapper> list = new List<SOPropertyWrapper>();
            foreach(FieldInfo info in GetType().GetFields())
            {
                if (info.MemberType == MemberTypes.Field)
                {
                    if (Attribute.IsDefined(info, typeof(SynchPropertyAttribute)))
                    {
                        SOPropertyWrapper wrapper = new SOPropertyWrapper();
                        wrapper.name = info.Name;
                        wrapper.value = info.GetValue(this);
                        // A null value becomes id -1. A reference to another wrapper becomes that
                        // wrapper's id, so the output holds ids rather than object references.
                        if (wrapper.value == null)
                        {
                            wrapper.value = new SceneObjectId() {id = -1};
                        }

                        if (wrapper.value != null)
                        {
                            SceneObjectWrapper referenced = wrapper.value as SceneObjectWrapper;
                            if (referenced != null)
                            {
                                wrapper.value = new MMO.Common.World.SceneObjectId() { id = referenced.Id };
                            }
                        }
                        list.Add(wrapper);
                    }
                }
            }
            sw.properties = list;

            return sw;
        }

        public void FromSerialize(SceneObjectSerializeWrapper wrapper)
        {
        }

        protected virtual void OnEnabledChanged()
        {
            
        }
    }
}
