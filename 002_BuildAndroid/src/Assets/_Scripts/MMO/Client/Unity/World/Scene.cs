using System.Collections;
using System.Collections.Generic;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.World.Objects;

namespace MMO.Client.Unity.World
{
    // The level's objects that the game server replicates, by id; scene object 0 stands for the game rules
    public class Scene
    {
        public const int RulesId = 0;

        private Dictionary<int, SceneObjectWrapper> m_objects = new Dictionary<int, SceneObjectWrapper>();

        public SceneRulesImpl RulesImpl { get; private set; }

        public Scene()
        {
            RulesImpl = new SceneRulesImpl();
        }

        public void Add(SceneObjectWrapper so)
        {
            m_objects[so.Id] = so;
        }

        public SceneObjectWrapper Find(int id)
        {
            SceneObjectWrapper so;
            m_objects.TryGetValue(id, out so);
            return so;
        }

        public void OnSpawnLocalPlayer(MyItem avatar)
        {
            foreach (SceneObjectWrapper so in m_objects.Values)
                so.OnSpawnLocalPlayer(avatar);
        }
    }

    // The game rules' properties, as the game server replicates them
    public class SceneRulesImpl
    {
        private Hashtable m_properties = new Hashtable();

        public object GetProperty(string name)
        {
            return m_properties[name];
        }

        public void SetProperty(string name, object value)
        {
            m_properties[name] = value;
        }
    }
}

namespace MMO.Client.Unity.World.Rules
{
    // A player's result of a game
    public class PlayerInfo
    {
        public int AvatarId { get; set; }
        public string Name { get; set; }
        public int Team { get; set; }
        public int Kills { get; set; }
        public int Deads { get; set; }
        public int Golds { get; set; }
        public int Xp { get; set; }
    }

    // Marks the part of a level that belongs to one game rules
    public class SceneRules : UnityEngine.MonoBehaviour
    {
        public MMO.Common.World.Rules.EGameRules GameRules;
    }
}
