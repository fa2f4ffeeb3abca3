/*
 * Shows the stored level of one upgrade type for the selected vehicle as an "n/5" label. While the
 * object is enabled, it polls the client's items every half second, and ArsenalView turns its
 * highlight on or off through Select.
 */
using System.Collections;
using Core;
using MMO.Common.Operations;
using StaticData;
using StaticData.Upgrades;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Arsenal
{
    public class UpgradeSelectView : MonoBehaviour
    {
        public SelectCharacterScreen m_root = null;
        public EUpgradeType m_eType = EUpgradeType.Tower;
        public Text m_levelsCount = null;
        public Transform m_selection = null;

        /// <summary>
        /// Starts at -1, which the label shows as "0/5" if no item matches the selected vehicle.
        /// </summary>
        private int m_iCurrLevel = -1;

        void OnEnable()
        {
            StartCoroutine(UpdateLables());
        }
        IEnumerator UpdateLables()
        {
            // The first label update comes one frame plus half a second after enabling.
            yield return null;

            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                foreach (item c in Reseption.RcClient.Instance.Rc.Items)
                {
                    if (c.vehicle_id.IsNull)
                        continue;

                    if (c.vehicle_id.Value == m_root.SelectedVehicle)
                    {
                        switch (m_eType)
                        {
                        case EUpgradeType.Tower:
                            m_iCurrLevel = c.upgrade_tower.Value;
                            break;
                        case EUpgradeType.Cannon:
                            m_iCurrLevel = c.upgrade_gun.Value;
                            break;
                        case EUpgradeType.Armor:
                            m_iCurrLevel = c.upgrade_armor.Value;
                            break;
                        case EUpgradeType.Track:
                            m_iCurrLevel = c.upgrade_track.Value;
                            break;
                        case EUpgradeType.Engine:
                            m_iCurrLevel = c.upgrade_engine.Value;
                            break;
                        }
                        break;
                    }
                }

                // A value of zero or more shows as it is, and a negative value -n shows as n - 1,
                // the same rule ArsenalView uses: 3 gives "3/5" and -3 gives "2/5".
                if(m_iCurrLevel >= 0)
                    m_levelsCount.text = m_iCurrLevel.ToString() + "/5";
                else
                    m_levelsCount.text = (-m_iCurrLevel - 1).ToString() + "/5";


            }

        }

        public bool Select
        {
            set { m_selection.gameObject.SetActive(value);}
        }
    }
}
