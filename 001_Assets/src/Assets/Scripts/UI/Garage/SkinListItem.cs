/*
 * Fills one cell of the vehicle list the same way as the hat cell: it sets the vehicle sprite and
 * grade color, then shows part progress or the open state depending on how many parts the player
 * holds. Clicking it sets the pending vehicle in GarageView.
 */
using LevelObjects;
using MMO.Client.Unity.Reseption;
using MMO.Common.NetData;
using Reseption;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Garage
{
  public class SkinListItem : MonoBehaviour
  {
    /// <summary>
    /// Must be a key in StaticDb's vehicle table, since the record is looked up without a check.
    /// </summary>
    public int m_vehicleDbId;
    public Transform m_statePazzle;
    public Transform m_stateOpen;
    public Image m_icon1;
    public Image m_icon2;
    public Image m_progress;
    public Text m_progressCount;
    public Image m_rays;
    public Image m_pazzleBg;
    public GarageView m_garageView;

    private void OnEnable()
    {
      this.m_stateOpen.gameObject.SetActive(false);
      this.m_statePazzle.gameObject.SetActive(true);
      Sprite vehicleSprite = LevelObjects.Factory.Instance.GetVehicleSprite(this.m_vehicleDbId);
      this.m_icon1.sprite = vehicleSprite;
      this.m_icon2.sprite = vehicleSprite;
      StaticData.vehicle Record = StaticDb.Instance.vehicle[this.m_vehicleDbId];
      this.m_rays.color = LevelObjects.Factory.Instance.m_grades[Record.grade.Value].m_color;
      this.m_pazzleBg.color = this.m_rays.color;
      this.m_progressCount.text = "0/" + Record.parts_to_craft.Value.ToString();
      this.m_progress.fillAmount = 0.0f;
      // The first item entry whose vehicle_id matches decides the state. For example, 2 of 4 parts
      // gives "2/4" and a 0.5 fill, and 4 or more opens the cell.
      foreach (StaticData.item item in RcClient.Instance.Rc.Items)
      {
        if (!item.vehicle_id.IsNull && item.vehicle_id.Value == this.m_vehicleDbId)
        {
          if (item.count.Value >= Record.parts_to_craft.Value)
          {
            this.m_stateOpen.gameObject.SetActive(true);
            this.m_statePazzle.gameObject.SetActive(false);
            break;
          }
          this.m_progressCount.text = item.count.Value.ToString() + "/" + Record.parts_to_craft.Value.ToString();
          this.m_progress.fillAmount = (float) item.count.Value / (float) Record.parts_to_craft.Value;
          break;
        }
      }
      // Listeners are cleared first so each enable leaves exactly one OnPress handler.
      this.GetComponent<Button>().onClick.RemoveAllListeners();
      this.GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnPress));
    }

    private void OnPress() => this.m_garageView.OnPressSelectVehicle(this.m_vehicleDbId);
  }
}
