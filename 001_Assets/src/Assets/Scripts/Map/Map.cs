/*
 * Keeps a width × height grid of tile transforms in m_arCells, stored row by row at index y *
 * width + x. It also keeps a loose list of environment objects in m_arEnv, which are found by
 * distance from a point rather than by cell. World points become cells by flooring x and z by
 * cellSize. Every tile change ends in OnUpdateTile, which asks the TileBrush on the changed cell
 * and on its eight neighbours to refresh; a brush that reports a change spreads the refresh
 * further.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using World;

[RequireComponent(typeof(BoxCollider))]
public class Map : MonoBehaviour
{
    public int width;
    public int height;
    /// <summary>
    /// World units per cell side. With 10, cell (2, 3) is centred at (25, 0, 35), and world x in
    /// [20, 30) maps to column 2.
    /// </summary>
    public readonly float cellSize = 10;

    public MapAsset asset;

    /// <summary>
    /// Row-major cell storage indexed as y * width + x; each accessor checks x and y against width
    /// and height before indexing.
    /// </summary>
    public Transform[] m_arCells;
    /// <summary>
    /// Free-placed objects searched linearly by distance; entries may be null, and each loop skips
    /// them.
    /// </summary>
    public List<Transform> m_arEnv;
    public Material m_sharedMaterial;
    public string m_name;

    /// <summary>
    /// A cell is destroyed only when it has no enabled MeshRenderer and also no Collider in its
    /// children, so invisible cells that still collide are kept.
    /// </summary>
    void Start()
    {
        // Eliminate invisible cells without collider
        foreach (var trT in m_arCells)
        {
            if (trT == null) continue;
            var rend = trT.GetComponentInChildren<MeshRenderer>();
            var col = trT.GetComponentInChildren<Collider>();
            if (rend == null || !rend.enabled)
            {
                if (col == null) Destroy(trT.gameObject);
            }
        }
    }

    public bool UndoEnable { get { return false; } }


    /// <summary>
    /// Returns a new list of env objects strictly closer than fRadiuse to vPos, or an empty list
    /// when none match.
    /// </summary>
    public List<Transform> GetEnvObjects(Vector3 vPos, float fRadiuse)
    {
        List<Transform> arRes = new List<Transform>();

        foreach (var trEnv in m_arEnv)
        {
            if (trEnv == null) continue;
            if (Vector3.Distance(trEnv.position, vPos) < fRadiuse)
            {
                arRes.Add(trEnv);
            }
        }

        return arRes;
    }

    /// <summary>
    /// Gives every env object within 1 unit of vPos another 90 degrees about Y, on top of its
    /// current rotation.
    /// </summary>
    public void RotateEnvObj(Vector3 vPos, Transform pref)
    {
        foreach (var trEnv in m_arEnv)
        {
            if (trEnv == null) continue;
            if (Vector3.Distance(trEnv.position, vPos) < 1f)
            {
                trEnv.rotation = trEnv.rotation * Quaternion.Euler(0, 90, 0);
            }
        }
    }

    public void EnableEnv(bool bEnable)
    {
        foreach (var trEnv in m_arEnv)
        {
            if (trEnv == null) continue;
            trEnv.gameObject.SetActive(bEnable);
        }
    }

    /// <summary>
    /// Each object stays active unless a uniform draw in [0, 1] exceeds fFill. So 0.25 leaves about
    /// a quarter visible, 1 or more shows all, and a negative value hides all.
    /// </summary>
    public void FillEnv(float fFill)
    {
        foreach (var trEnv in m_arEnv)
        {
            if (trEnv == null) continue;
            if (UnityEngine.Random.Range(0.0f, 1.0f) > fFill)
                trEnv.gameObject.SetActive(false);
            else trEnv.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Matches are gathered first and destroyed in a second loop, because removing from m_arEnv
    /// inside its own foreach would throw.
    /// </summary>
    public void RemoveEnvObj(Vector3 vPos, Transform pref, float fBrushSize = 1)
    {
        List<Transform> arRemove = new List<Transform>();

        foreach (var trEnv in m_arEnv)
        {
            if (trEnv == null) continue;
            if (Vector3.Distance(trEnv.position, vPos) < fBrushSize)
            {
                arRemove.Add(trEnv);

            }
        }

        foreach (var trEnv in arRemove)
        {
            DestroyImmediate(trEnv.gameObject);
            m_arEnv.Remove(trEnv);
        }
    }

    /// <summary>
    /// With bWhithDelete, at most one existing object within 1 unit of vPos is destroyed; the break
    /// is required because the list was just changed during enumeration.
    /// </summary>
    public Transform AddEnvObj(Vector3 vPos, Transform pref, Quaternion rot, bool bWhithDelete = true)
    {
        if (bWhithDelete)
        {
            foreach (var trEnv in m_arEnv)
            {
                if (trEnv == null) continue;

                if (Vector3.Distance(trEnv.position, vPos) < 1f)
                {
                    DestroyImmediate(trEnv.gameObject);
                    m_arEnv.Remove(trEnv);
                    break;
                }
            }

        }
        Transform tr = GameObject.Instantiate(pref, vPos, Quaternion.identity);
        tr.name = pref.name;
        tr.parent = transform;
        // Set after parenting, so rot acts as the world rotation of the new object.
        tr.rotation = rot;
        m_arEnv.Add(tr);

        return tr;
    }

    /// <summary>
    /// Flooring maps (25, 0, -3) to column 2, row -1, which the overload then rejects as off the
    /// grid.
    /// </summary>
    public void ReplaceCell(Vector3 vPos, Transform pref)
    {
        int iX = (int)System.Math.Floor(vPos.x / cellSize);
        int iY = (int)System.Math.Floor(vPos.z / cellSize);

        ReplaceCell(iX, iY, pref);

    }

    /// <summary>
    /// Carries the old tile's rotation (identity for an empty cell) over to the new instance,
    /// destroys the old tile, and copies m_iVariantId from the prefab's TileBrushEx before
    /// InsertTile places it.
    /// </summary>
    public void ReplaceCell(int iX, int iY, Transform pref)
    {
        if (iX >= width || iY >= height || iX < 0 || iY < 0)

            return;
        Quaternion q = Quaternion.identity;
        if (m_arCells[iY * width + iX] != null)
        {
            q = m_arCells[iY * width + iX].rotation;
            DestroyImmediate(m_arCells[iY * width + iX].gameObject);
        }

        var tr = GameObject.Instantiate(pref);
        tr.name = pref.name;
        tr.rotation = q;
        var tb = pref.GetComponent<TileBrushEx>();
        if (tb != null)
        {
            tr.GetComponent<TileBrushEx>().m_iVariantId = tb.m_iVariantId;
        }
        InsertTile(iX, iY, tr);


    }


    /// <summary>
    /// Установка тайла
    /// </summary>
    public void InsertTile(int x, int y, Transform tile)
    {
        if (x >= width || y >= height || x < 0 || y < 0)
            return;
        tile.position = new Vector3(x * cellSize + cellSize / 2, 0, y * cellSize + cellSize / 2);
        if (tile.GetComponent<TileBrush>() != null)
            tile.rotation = Quaternion.identity;
        tile.parent = transform;
        m_arCells[y * width + x] = tile;
        OnUpdateTile(x, y);
    }

    /// <summary>
    /// Adds a quarter turn about Y to the cell under a world point; neighbours are refreshed even
    /// when that cell is empty.
    /// </summary>
    public void RotateCell(Vector3 vPos)
    {
        int iX = (int)System.Math.Floor(vPos.x / cellSize);
        int iY = (int)System.Math.Floor(vPos.z / cellSize);

        if (iX >= width || iY >= height || iX < 0 || iY < 0)

            return;
        if (m_arCells[iY * width + iX] != null)
            m_arCells[iY * width + iX].rotation =
                m_arCells[iY * width + iX].rotation * Quaternion.Euler(0, 90, 0);
        OnUpdateTile(iX, iY);

    }

    public void RotateCell(int iX, int iY, Quaternion rot)
    {
        if (iX >= width || iY >= height || iX < 0 || iY < 0)

            return;
        if (m_arCells[iY * width + iX] != null)
            m_arCells[iY * width + iX].rotation = rot;
        OnUpdateTile(iX, iY);

    }

    /// <summary>
    /// Обновление тайла и его соседей
    /// </summary>
    public void OnUpdateTile(int x, int y)
    {
        RequestUpdate(x - 1, y - 1);
        RequestUpdate(x - 1, y);
        RequestUpdate(x, y - 1);
        RequestUpdate(x + 1, y + 1);
        RequestUpdate(x + 1, y);
        RequestUpdate(x, y + 1);
        RequestUpdate(x - 1, y + 1);
        RequestUpdate(x + 1, y - 1);
        RequestUpdate(x, y);
    }


    /// <summary>
    /// Получить тайл 
    /// </summary>
    public World.TileBrush GetTileBrush(int x, int y, string name)
    {

        if (x >= width || y >= height || x < 0 || y < 0)
            return null;

        if (m_arCells[y * width + x] == null)
        {
            Debug.LogError("Found NULL cell (" + x + "," + y + ") - index:" + (y * width + x));
            return null;
        }
        var brush = m_arCells[y * width + x].GetComponent<World.TileBrush>();
        if (brush == null) return null;
        if (name != brush.name)
        {
            if (brush.Neighbors != null)
            {
                foreach (var re in brush.Neighbors)
                    if (name == re)
                        return brush;
            }
            return null;
        }
        return brush;

    }

    /// <summary>
    /// Запрос обновления тайла по координатам
    /// </summary>
    /// <param name="x">X координата</param>
    /// <param name="y">Y координата</param>
	private void RequestUpdate(int x, int y)
    {
        if (x >= width || y >= height || x < 0 || y < 0)
            return;
        if (m_arCells[y * width + x] == null)
            return;
        var brush = m_arCells[y * width + x].GetComponent<World.TileBrush>();
        if (brush == null) return;
        if (brush.UpdateTile(x, y, this))
        {
            OnUpdateTile(x, y);
        }
    }

    void OnDrawGizmos()
    {
        return;
    }
}
