using System.Collections.Generic;
using MMO.Common.Mathv;

namespace MMO.Common.World
{
    // An object of a level that the game server and the client both know by its id
    public interface ISceneObject
    {
        int Id { get; }
    }

    // A scene object as a level is exported for the game server
    public class SceneObjectSerializeWrapper
    {
        public int id;
        public int rulesType;
        public bool enabled;
        public int parentId;
        public Vec3 pos;
        public Vec3 rot;
        public string type;
        public bool updatable;
        public List<int> brothers;
        public List<SOPropertyWrapper> properties;
    }

    public class SOPropertyWrapper
    {
        public string name;
        public object value;
    }

    // A property that refers to another scene object
    public class SceneObjectId
    {
        public int id;
    }
}

namespace MMO.Common.World.Rules
{
    // The game rules a part of a level belongs to
    public enum EGameRules
    {
        FIGHT,
    }

    // Names of the item properties the game rules keep
    public static class Base
    {
        public const string Property_ItemKills = "kills";
        public const string Property_ItemDeads = "deads";
        public const string Property_ItemTeam = "team";
    }
}

namespace MMO.Common.World.SceneObjectTypes
{
    // A field of a scene object that the game server replicates
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SynchPropertyAttribute : System.Attribute
    {
    }

    // What sets off an ActivationTrigger
    public enum EActivationRule
    {
    }
}
