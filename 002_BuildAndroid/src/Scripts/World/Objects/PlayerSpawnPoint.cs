using MMO.Common;
using UnityEngine;
using MMO.Common.World.SceneObjectTypes;

namespace MMO.Client.Unity.World.Objects
{
    /// <summary>
    /// teamId is synced through SceneObjectWrapper and is not used here.
    /// </summary>
    public class PlayerSpawnPoint : SceneObjectWrapper
    {
        [SynchProperty]
        public int teamId;
    }
}
