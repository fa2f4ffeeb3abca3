namespace UI.MiniMap
{
    // What a minimap element shows: the index of its prefab in View.m_arPrefabs
    public enum ETileType
    {
        PLAYER,
        ALLY,
        ENEMY,
        POINT,
    }
}
