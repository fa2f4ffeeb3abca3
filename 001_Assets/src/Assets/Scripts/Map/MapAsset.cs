using UnityEngine;

// The map's data as an asset of the project
public class MapAsset : ScriptableObject
{
}
