/*
 * Mirrors SimpleElement tiles onto a UI mini-map. Tiles call OnEnableTile, OnDisableTile,
 * OnDestroyTile and UpdatePos, and View keeps one UI element per tile in m_arTiles. SetPos
 * converts a tile's world position to a grid cell and then to UI coordinates, and mirrors the cell
 * for team 1. SetTeam changes the mirroring and repositions every tile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.MiniMap
{
    public class TileInfo
    {
        public RectTransform m_element;
    }
    
    public class View : MonoBehaviour
    {
        /// <summary>
        /// UI pixels per map cell in the mini-map.
        /// </summary>
        public int m_iCellSize = 10;
        
        public RectTransform[] m_arPrefabs;
        
        public RectTransform[] m_layers;

        public CanvasScaler m_scaler;

        private int m_iTeam;

        private Dictionary<SimpleElement, TileInfo> m_arTiles = new Dictionary<SimpleElement, TileInfo>();

        /// <summary>
        /// The first enable creates the element from the prefab indexed by tile type, on the layer
        /// given by the tile, and multiplies its image colour by the tile colour. Later enables
        /// only reactivate the existing element.
        /// </summary>
        public void OnEnableTile(SimpleElement tile)
        {
            TileInfo tileInfo = null;
            if (!m_arTiles.TryGetValue(tile, out tileInfo))
            {
                tileInfo = new TileInfo();
                m_arTiles.Add(tile, tileInfo);

                tileInfo.m_element = Instantiate(m_arPrefabs[(int)tile.m_eType]);
                tileInfo.m_element.SetParent(m_layers[tile.m_iLayerId], false);
                tileInfo.m_element.transform.localScale = Vector3.one;
                if (tileInfo.m_element.GetComponent<Image>() != null)
                {
                    tileInfo.m_element.GetComponent<Image>().color = tileInfo.m_element.GetComponent<Image>().color * tile.m_color;
                }

                SetPos(tile, tileInfo);
            }
            else
            {
                if (tileInfo.m_element != null)
                {
                    tileInfo.m_element.gameObject.SetActive(true);
                }
            }
        }

        public void OnDisableTile(SimpleElement tile)
        {
            TileInfo tileInfo = null;
            if (m_arTiles.TryGetValue(tile, out tileInfo))
            {
                if (tileInfo.m_element != null)
                {
                    tileInfo.m_element.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Destroys the UI element and forgets the tile, so a later enable creates a new element.
        /// </summary>
        public void OnDestroyTile(SimpleElement tile)
        {
            TileInfo tileInfo = null;
            if (m_arTiles.TryGetValue(tile, out tileInfo))
            {
                if (tileInfo.m_element != null)
                {
                    EntryPoint.AppEntry.DestroyGameObject(tileInfo.m_element.gameObject, 0);
                }
                m_arTiles.Remove(tile);
            }
        }

        public void SetTeam(int iTeam)
        {
            m_iTeam = iTeam;
            RebuildMap();
        }

        public void RebuildMap()
        {
            foreach (var tile in m_arTiles)
            {
                SetPos(tile.Key, tile.Value);
            }
        }

        public void UpdatePos(SimpleElement tile)
        {
            TileInfo tileInfo = null;
            if (m_arTiles.TryGetValue(tile, out tileInfo))
            {
                SetPos(tile, tileInfo);
            }
        }

        /// <summary>
        /// Divides world x/z by the map cell size and truncates; team 1 mirrors both axes. World z
        /// becomes UI x and world x becomes negative UI y. Example: cell size 2 and position (10,
        /// 0, 6) give cell x=5, z=3, which is UI (30, -50) with m_iCellSize 10. For team 1 on a
        /// 20×20 map it becomes x=14, z=16, which is UI (160, -140).
        /// </summary>
        private void SetPos(SimpleElement tile, TileInfo tileInfo)
        {
            int x = (int) (tile.transform.position.x / Core.Game.Instance.Rules.Map.cellSize);
            int z = (int) (tile.transform.position.z / Core.Game.Instance.Rules.Map.cellSize);
            if (m_iTeam == 1)
            {
                z = Core.Game.Instance.Rules.Map.height - z - 1;
                x = Core.Game.Instance.Rules.Map.width - x - 1;
            }

            tileInfo.m_element.localPosition = new Vector3(z * m_iCellSize, -x * m_iCellSize, 0);
        }
    }
}
