/*
 * Shows one vehicle-skin or hat reward as parts toward crafting that item. InitSkin and InitHat
 * choose which icon pair is visible and copy the name and grade colours from the factory. They
 * then look up the player's current count of the item in the client's item list and start
 * AnimateProgress. AnimateProgress fills the bar one part at a time. When the parts reach the
 * craft threshold, it swaps the parts panel for the full-state panel. Both Init methods stop
 * running coroutines first, so a new reward replaces any animation still in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Boxes.OpenBoxDlg
{
    public class SkinOrHatItemView : MonoBehaviour
    {
        public Image m_iconSkin;
        public Image m_iconHat;
        public Text m_name;
        public Text m_grade;
        public Text m_partCount;
        public Text m_progressCount;
        /// <summary>
        /// Fill for the parts held before this reward; m_progress starts at the same value and is
        /// animated up to the new total.
        /// </summary>
        public Image m_oldProgress;
        public Image m_progress;
        public Image m_rays;
        public Image m_pazzleBg;

        /// <summary>
        /// m_cartState shows parts progress; m_fullState replaces it when the parts reach
        /// parts_to_craft.
        /// </summary>
        public Transform m_cartState;
        public Transform m_fullState;
        public Text m_fullStateName;
        public Text m_fullStateGrade;
        public Image m_fullStateIconSkin;
        public Image m_fullStateIconHat;

        public void InitSkin(StaticData.vehicle vehicleRec, int count)
        {
            // Stops an earlier AnimateProgress so it cannot keep writing to the shared bar and
            // counter.
            StopAllCoroutines();

            m_iconSkin.gameObject.SetActive(true);
            m_iconHat.gameObject.SetActive(false);

            m_fullStateIconSkin.gameObject.SetActive(true);
            m_fullStateIconHat.gameObject.SetActive(false);

            m_cartState.gameObject.SetActive(true);
            m_fullState.gameObject.SetActive(false);

            m_iconSkin.sprite = LevelObjects.Factory.Instance.GetVehicleSprite(vehicleRec.id.Value);
            m_name.text = vehicleRec.name.Value;

            // The grade colour is also given to the rays and the puzzle background.
            m_grade.text = LevelObjects.Factory.Instance.m_grades[vehicleRec.grade.Value].m_name;
            m_grade.color = LevelObjects.Factory.Instance.m_grades[vehicleRec.grade.Value].m_color;
            m_rays.color = m_grade.color;
            m_pazzleBg.color = m_rays.color;

            m_partCount.text = count.ToString();

            {
                // The item count found here already includes the new parts, so the old fill
                // subtracts count. Example: count 7, new 3, parts_to_craft 10 gives old fill 0.4
                // and end fill 0.7. The text reads 7/10 at first, then the animation writes 5/10,
                // 6/10 and 7/10.
                foreach (StaticData.item it in Reseption.RcClient.Instance.Rc.Items)
                {
                    if (!it.vehicle_id.IsNull && it.vehicle_id.Value == vehicleRec.id.Value)
                    {
                        m_progressCount.text = (it.count.Value).ToString() + "/" + (vehicleRec.parts_to_craft.Value).ToString();
                        m_oldProgress.fillAmount = (float)(it.count.Value - count)/(float)vehicleRec.parts_to_craft.Value;
                        m_progress.fillAmount = m_oldProgress.fillAmount;
                        StartCoroutine(AnimateProgress(m_oldProgress.fillAmount, (float)(it.count.Value) / (float)vehicleRec.parts_to_craft.Value, count, it.count.Value - count, vehicleRec.parts_to_craft.Value));
                        // Returning here means the zero-based fallback below runs only when no
                        // matching entry exists.
                        return;
                    }
                }

                // With no entry, progress starts from zero parts and is animated to
                // count/parts_to_craft.
                m_oldProgress.fillAmount = 0;
                m_progress.fillAmount = 0;
                m_progressCount.text = "0" + "/" + (vehicleRec.parts_to_craft.Value).ToString();
                StartCoroutine(AnimateProgress(0, (float)(count) / (float)vehicleRec.parts_to_craft.Value, count, 0, vehicleRec.parts_to_craft.Value));
            }
        }

        public void InitHat(StaticData.custom_item hatRec, int count)
        {
            StopAllCoroutines();
            
            m_iconSkin.gameObject.SetActive(false);
            m_iconHat.gameObject.SetActive(true);

            m_fullStateIconSkin.gameObject.SetActive(false);
            m_fullStateIconHat.gameObject.SetActive(true);

            m_cartState.gameObject.SetActive(true);
            m_fullState.gameObject.SetActive(false);

            m_iconHat.sprite = LevelObjects.Factory.Instance.m_hats[hatRec.id.Value].m_icon;
            m_name.text = hatRec.name.Value;

            m_grade.text = LevelObjects.Factory.Instance.m_grades[hatRec.grade.Value].m_name;
            m_grade.color = LevelObjects.Factory.Instance.m_grades[hatRec.grade.Value].m_color;
            m_rays.color = m_grade.color;
            m_pazzleBg.color = m_rays.color;

            m_partCount.text = count.ToString();

            {
                // Same search as in InitSkin, matched on custom_item_id instead of vehicle_id.
                foreach (StaticData.item it in Reseption.RcClient.Instance.Rc.Items)
                {
                    if (!it.custom_item_id.IsNull && it.custom_item_id.Value == hatRec.id.Value)
                    {
                        m_progressCount.text = (it.count.Value).ToString() + "/" + (hatRec.parts_to_craft.Value).ToString();
                        m_oldProgress.fillAmount = (float)(it.count.Value - count) / (float)hatRec.parts_to_craft.Value;
                        m_progress.fillAmount = m_oldProgress.fillAmount;
                        StartCoroutine(AnimateProgress(m_oldProgress.fillAmount, (float)(it.count.Value) / (float)hatRec.parts_to_craft.Value, count, it.count.Value - count, hatRec.parts_to_craft.Value));
                        return;
                    }
                }

                m_oldProgress.fillAmount = 0;
                m_progress.fillAmount = 0;
                m_progressCount.text = "0" + "/" + (hatRec.parts_to_craft.Value).ToString();
                StartCoroutine(AnimateProgress(0, (float)(count) / (float)hatRec.parts_to_craft.Value, count, 0, hatRec.parts_to_craft.Value));
            }
        }

        /// <summary>
        /// Waits one second, then spreads one second over `steps` ticks. Each tick adds one part to
        /// the counter and an equal slice of the fill. Example: steps 3 gives ticks every 1/3 s,
        /// with fill start+(end-start)/3 multiplied by 1, 2 and 3.
        /// </summary>
        IEnumerator AnimateProgress(float startProgress, float endProgress, int steps, int oldCount, int parts2Craft)
        {
            yield return new WaitForSeconds(1.0f);
            int step = 0;
            while(true)
            {
                yield return new WaitForSeconds(1.0f / steps);
                step++;
                m_progress.fillAmount = startProgress + (endProgress - startProgress) / steps * step;
                m_progressCount.text = (oldCount + step).ToString() + "/" + parts2Craft.ToString();

                // Stops early once the total reaches the threshold, even if some of the new parts
                // remain.
                if (oldCount + step >= parts2Craft)
                {
                    break;
                }

                if (step >= steps)
                {
                    break;
                }
            }

            // Completed items switch to the full-state panel. Both icon sprites are copied, but
            // only the pair chosen in Init is active.
            if (oldCount + step >= parts2Craft)
            {
                m_cartState.gameObject.SetActive(false);
                m_fullState.gameObject.SetActive(true);
                m_fullStateName.text = m_name.text;
                m_fullStateGrade.text = m_grade.text;
                m_fullStateGrade.color = m_grade.color;
                m_fullStateIconSkin.sprite = m_iconSkin.sprite;
                m_fullStateIconHat.sprite = m_iconHat.sprite;
            } 
            else
            {
                // If not complete, the bar and counter are set to the exact end values after the
                // last tick.
                m_progress.fillAmount = endProgress;
                m_progressCount.text = (oldCount + steps).ToString() + "/" + parts2Craft.ToString();
            }

            yield break;
        }
    }
}
