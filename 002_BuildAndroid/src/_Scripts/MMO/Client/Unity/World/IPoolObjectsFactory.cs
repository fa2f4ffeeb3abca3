/*
 * Spawns an effect from a prefab at a position and rotation and returns the resulting pool object.
 */
using UnityEngine;

namespace MMO.Client.Unity.World
{
    public interface IPoolObjectsFactory
    {
        Utils.ObjectInPool SpawnEffect(Transform prefab, Vector3 vPos, Quaternion qRol, float fNotUseTime);
    }
}
