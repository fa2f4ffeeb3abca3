/*
 * Fills four stat bars (hardness, speed, attack speed, damage) for the current vehicle and
 * overlays the difference against a second vehicle. UpdateView needs both CurrVehicle and
 * DiffVehicle set before it runs. It sets each base bar and value, then hands each stat's
 * difference and the comparison vehicle's normalized value to UpdateDiff. Finally it shows the
 * gold multiplier badge when the current vehicle has one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class TankRoleParamsView : MonoBehaviour
    {
        public Image                m_rpHpFill;
        public Image                m_rpHpFillAdd;
        public Image                m_rpHpFillSub;
        public Text                 m_rpHpValue;
        public Text                 m_rpHpValueAdd;

        public Image                m_rpSpeedFill;
        public Image                m_rpSpeedFillAdd;
        public Image                m_rpSpeedFillSub;
        public Text                 m_rpSpeedValue;
        public Text                 m_rpSpeedValueAdd;

        public Image                m_rpAttackSpeedFill;
        public Image                m_rpAttackSpeedFillAdd;
        public Image                m_rpAttackSpeedFillSub;
        public Text                 m_rpAttackSpeedValue;
        public Text                 m_rpAttackSpeedValueAdd;

        public Image                m_rpDamageFill;
        public Image                m_rpDamageFillAdd;
        public Image                m_rpDamageFillSub;
        public Text                 m_rpDamageValue;
        public Text                 m_rpDamageValueAdd;


        public Text                 m_bonusX;
        public Transform            m_bonusView;

        public StaticData.vehicle   CurrVehicle { get; set; }
        public StaticData.vehicle   DiffVehicle { get; set; }
        
       
        // Use this for initialization
        void Start()
        {
       
        }
        /// <summary>
        /// Picks an overlay by the sign of iVal. Positive shows the sub bar at 1 - fNormVal with a
        /// green "+n"; negative shows the add bar at fNormVal with a red "-n"; zero hides both bars
        /// and the label. For example, iVal -30 with fNormVal 0.6 gives the add bar at 0.6 and the
        /// text "-30".
        /// </summary>
        void UpdateDiff(Image fillAdd, Image fillSub, Text addText, float fNormVal, int iVal)
        {
            if(iVal > 0)
            {
                fillAdd.gameObject.SetActive(false);
                fillSub.gameObject.SetActive(true);
                addText.gameObject.SetActive(true);

                fillSub.fillAmount = 1-fNormVal;
                addText.text = "+" + iVal.ToString();
                addText.color = Color.green;
            }
            else if(iVal < 0)
            {
                fillAdd.gameObject.SetActive(true);
                fillSub.gameObject.SetActive(false);
                addText.gameObject.SetActive(true);
                fillAdd.fillAmount = fNormVal;
                // Negating first yields the bare digits, so the prefix supplies the only minus
                // sign.
                addText.text = "-" + (-iVal).ToString();
                addText.color = Color.red;
            }
            else
            {
                fillAdd.gameObject.SetActive(false);
                fillSub.gameObject.SetActive(false);
                addText.gameObject.SetActive(false);
            }
        }

        public void UpdateView()
        {
            // Hardness is scaled against 5000 and the other stats against 200, so hardness 2500
            // gives a half-filled bar. Image.fillAmount clamps results above 1 to a full bar.
            m_rpHpFill.fillAmount = CurrVehicle.hardness.Value/5000f;
            m_rpHpValue.text = CurrVehicle.hardness.Value.ToString();

            m_rpDamageFill.fillAmount = CurrVehicle.damage.Value / 200f;
            m_rpDamageValue.text = CurrVehicle.damage.Value.ToString();

            m_rpSpeedFill.fillAmount = CurrVehicle.speed.Value / 200f;
            m_rpSpeedValue.text = CurrVehicle.speed.Value.ToString();

            m_rpAttackSpeedFill.fillAmount = CurrVehicle.attackspeed.Value / 200f;
            m_rpAttackSpeedValue.text = CurrVehicle.attackspeed.Value.ToString();

            // Differences are current minus comparison. For example, hardness 3000 against 2500
            // gives +500, with the sub bar at 1 - 2500/5000 = 0.5.
            int iHp = CurrVehicle.hardness.Value - DiffVehicle.hardness.Value;
            int iSpeed = CurrVehicle.speed.Value - DiffVehicle.speed.Value;
            int iAttSpeed = CurrVehicle.attackspeed.Value - DiffVehicle.attackspeed.Value;
            int iAttackDamage = CurrVehicle.damage.Value - DiffVehicle.damage.Value;

            UpdateDiff(m_rpHpFillAdd, m_rpHpFillSub, m_rpHpValueAdd, DiffVehicle.hardness.Value/5000f, iHp);
            UpdateDiff(m_rpSpeedFillAdd, m_rpSpeedFillSub, m_rpSpeedValueAdd, DiffVehicle.speed.Value / 200f, iSpeed);
            UpdateDiff(m_rpAttackSpeedFillAdd, m_rpAttackSpeedFillSub, m_rpAttackSpeedValueAdd, DiffVehicle.attackspeed.Value / 200f, iAttSpeed);
            UpdateDiff(m_rpDamageFillAdd, m_rpDamageFillSub, m_rpDamageValueAdd, DiffVehicle.damage.Value / 200f, iAttackDamage);


            // A null gold_mult hides the badge instead of showing a value.
            if (CurrVehicle.gold_mult != null)
            {
                m_bonusX.text = "x" + CurrVehicle.gold_mult.Value.ToString();
                m_bonusView.gameObject.SetActive(true);
            }
            else
            {
                m_bonusView.gameObject.SetActive(false);
            }
        }
    }
}
