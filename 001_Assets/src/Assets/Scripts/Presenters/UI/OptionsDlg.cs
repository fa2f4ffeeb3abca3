/*
 * Options dialog that edits player preferences. Start loads the stored values into the dropdowns
 * and the sensitivity slider, then writes them straight back through the OnSelect methods. Apply
 * re-saves every widget, runs the GameSettings apply calls and destroys the dialog, while Cancel
 * only destroys it. Render quality and sound are applied inside their own select methods; the
 * other settings are applied only by Apply. Apart from render quality, each setting is saved under
 * both its plain key and an "OptionsDlg"-prefixed key, and the dialog reads back only the prefixed
 * one.
 */
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class OptionsDlg : MonoBehaviour
    {

        public Dropdown m_renderQualityList;
        public Dropdown m_soundList;
        public Dropdown m_autoAttackList;
        public Dropdown m_maxDistList;

        public Transform m_optionsDlg;

        public Text m_sensText;

        public Slider m_sens;
        /// <summary>
        /// Sensitivity is stored as a whole number equal to the slider value times 100, e.g. 0.3
        /// becomes 30.
        /// </summary>
        public void OnPressApply()
        {
            OnSelectRenderQuality(m_renderQualityList.value);
            OnSelectSound(m_soundList.value);
            OnSelectAutoAttack(m_autoAttackList.value);
            OnSelectMaxList(m_maxDistList.value);
            OnSelectSens((int)(m_sens.value * 100));
            Core.GameSettings.ApplyMaxDist();
            Core.GameSettings.ApplyAutoAttack();

            Core.GameSettings.ApplyCameraSens();
            EntryPoint.AppEntry.DestroyGameObject(this.gameObject, 0);
        }

        /// <summary>
        /// Nothing is written here. The values shown since Start were saved exactly as they were
        /// loaded, so the stored preferences stay as before.
        /// </summary>
        public void OnPressCancel()
        {
            EntryPoint.AppEntry.DestroyGameObject(this.gameObject, 0);
        }


        /// <summary>
        /// Hides only the options panel and leaves this object alive, so the controls view can
        /// return to it through OnCloseControlsDlg.
        /// </summary>
        public void OnOpenControlsDlg()
        {
            m_optionsDlg.gameObject.SetActive(false);
        }

        public void OnCloseControlsDlg()
        {
            m_optionsDlg.gameObject.SetActive(true);
        }

        public void OnSelectRegion(int iItem)
        {
        }

        public void OnSelectRenderQuality(int iItem)
        {
            PlayerPrefs.SetInt(GameSettings.PlayerPrefs_RenderQuality, iItem);
            PlayerPrefs.Save();
            GameSettings.ApplyRenderQuality();
        }

        public void OnSelectSound(int iItem)
        {
            PlayerPrefs.SetInt(GameSettings.PlayerPrefs_Sound, iItem);
            PlayerPrefs.SetInt("OptionsDlg" + GameSettings.PlayerPrefs_Sound, iItem);
            PlayerPrefs.Save();

            GameSettings.ApplySound();
        }

        public void OnSelectAutoAttack(int iItem)
        {
            PlayerPrefs.SetInt(GameSettings.PlayerPrefs_AutoAttack, iItem);
            PlayerPrefs.SetInt("OptionsDlg" + GameSettings.PlayerPrefs_AutoAttack, iItem);
            PlayerPrefs.Save();

        }
		public void OnSelectMaxList(int iItem)
		{
			PlayerPrefs.SetInt(GameSettings.PlayerPrefs_MaxDist, iItem);
			PlayerPrefs.SetInt("OptionsDlg" + GameSettings.PlayerPrefs_MaxDist, iItem);
			PlayerPrefs.Save();
		}

		public void OnSelectSens(int iItem)
        {
            PlayerPrefs.SetInt(GameSettings.PlayerPrefs_Sens, iItem);
            PlayerPrefs.SetInt("OptionsDlg" + GameSettings.PlayerPrefs_Sens, iItem);
            PlayerPrefs.Save();
        }

        void Start()
        {
            m_optionsDlg.gameObject.SetActive(true);
            int iCur = 0;
            // Render quality is read from the plain key with GameSettings' default, unlike the
            // prefixed keys below, which default to 0.
            iCur = PlayerPrefs.GetInt(GameSettings.PlayerPrefs_RenderQuality, GameSettings.GetDefaultRenderQuality());
            m_renderQualityList.value = iCur;
            OnSelectRenderQuality(iCur);

            iCur = PlayerPrefs.GetInt("OptionsDlg" + GameSettings.PlayerPrefs_Sound, 0);
            m_soundList.value = iCur;
            OnSelectSound(iCur);

            iCur = PlayerPrefs.GetInt("OptionsDlg" + GameSettings.PlayerPrefs_AutoAttack, 0);
            m_autoAttackList.value = iCur;
            OnSelectAutoAttack(iCur);

			iCur = PlayerPrefs.GetInt("OptionsDlg" + GameSettings.PlayerPrefs_MaxDist, 0);
			m_maxDistList.value = iCur;
			OnSelectMaxList(iCur);

            // Sensitivity defaults to the remote "DefaultCameraSens" value, or 30 when it is
            // absent, truncated to an int; the slider shows it divided by 100.
            iCur = PlayerPrefs.GetInt("OptionsDlg" + GameSettings.PlayerPrefs_Sens, (int)RemoteSettings.GetFloat("DefaultCameraSens", 30f));
            m_sens.value = iCur / 100.0f;
            m_sensText.text = iCur.ToString();
            OnSelectSens(iCur);

            // Added last, so it only updates the label while the user drags; the value itself is
            // saved on Apply.
            m_sens.onValueChanged.AddListener(OnSensChanged);
        }

        void OnSensChanged(float v)
        {
            this.m_sensText.text = ((int)(v * 100)).ToString();
        }
    }
}
