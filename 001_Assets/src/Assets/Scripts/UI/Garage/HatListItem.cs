/*
 * Fills one cell of the hat list: on enable it sets the hat icon and grade color, then shows
 * either a puzzle state with part-collection progress or an open state once enough parts are held.
 * Clicking the cell previews its hat through GarageView.
 */
using LevelObjects;
using MMO.Client.Unity.Reseption;
using MMO.Common.NetData;
using Reseption;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Garage
{
  public class HatListItem : MonoBehaviour
  {
    /// <summary>
    /// A negative id leaves the cell's visuals untouched and only wires the click.
    /// </summary>
    public int m_customItemDbId;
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
      // Clearing listeners before adding keeps repeated enables from stacking duplicate OnPress
      // handlers.
      this.GetComponent<Button>().onClick.RemoveAllListeners();
      this.GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnPress));
      if (this.m_customItemDbId < 0)
        return;
      this.m_stateOpen.gameObject.SetActive(false);
      this.m_statePazzle.gameObject.SetActive(true);
      Sprite icon = LevelObjects.Factory.Instance.m_hats[this.m_customItemDbId].m_icon;
      this.m_icon1.sprite = icon;
      this.m_icon2.sprite = icon;
      StaticData.custom_item Record = StaticDb.Instance.custom_item[this.m_customItemDbId];
      this.m_rays.color = LevelObjects.Factory.Instance.m_grades[Record.grade.Value].m_color;
      this.m_pazzleBg.color = this.m_rays.color;
      // Starts at zero progress, which stays when the player holds no parts of this item.
      this.m_progressCount.text = "0/" + Record.parts_to_craft.Value.ToString();
      this.m_progress.fillAmount = 0.0f;
      // Only the first inventory entry for this item counts. For example, 3 parts of 5 shows "3/5"
      // with a 0.6 fill, while 5 or more switches to the open state.
      foreach (StaticData.item item in RcClient.Instance.Rc.Items)
      {
        if (!item.custom_item_id.IsNull && item.custom_item_id.Value == this.m_customItemDbId)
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
    }

    private void OnPress() => this.m_garageView.OnPressSelectHat(this.m_customItemDbId);
  }
}
