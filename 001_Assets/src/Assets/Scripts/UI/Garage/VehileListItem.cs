/*
 * Wraps a vehicle id, exposing its static record and whether any of the player's items refer to
 * that vehicle.
 */
using MMO.Client.Unity.Reseption;
using MMO.Common.NetData;
using Reseption;
using UnityEngine;

namespace UI.Garage
{
  public class VehileListItem : MonoBehaviour
  {
    public int m_iDbVhicleId;

    /// <summary>
    /// True as soon as one inventory item's vehicle_id equals this id.
    /// </summary>
    public bool IsActive
    {
      get
      {
        foreach (StaticData.item item in RcClient.Instance.Rc.Items)
        {
          if (item.vehicle_id.Value == this.m_iDbVhicleId)
            return true;
        }
        return false;
      }
    }

    public StaticData.vehicle Record
    {
      get => StaticDb.Instance.vehicle[this.m_iDbVhicleId];
    }
  }
}
