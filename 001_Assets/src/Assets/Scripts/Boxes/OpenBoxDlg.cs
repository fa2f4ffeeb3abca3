/*
 * Shows the rewards from an opened box one at a time. Init turns the response into a list of
 * display actions: one for gold, one for money and one for each vehicle, custom item or weapon. It
 * then shows the first reward at once. Each later OnPressNextItem call hides all four views, runs
 * the next action and restarts both timelines. The call after the last action hides the whole
 * dialog. The views are shared, so only one reward is visible at a time.
 */
using System;
using System.Collections.Generic;
using MMO.Common.Operations;
using MMO.Client.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Boxes.OpenBoxDlg
{
    public class Dialog : MonoBehaviour
    {
        public GoldItemView m_goldView;
        public GoldItemView m_moneyView;
        public SkinOrHatItemView m_skinOrHatsView;
        public ConsumableItemView m_consumableView;
        public Image m_boxIcon;
        public Text m_cartsCount;
        public UnityEngine.Playables.PlayableDirector m_boxAnim;
        public UnityEngine.Playables.PlayableDirector m_openAnim;

        private Cl2Rc_TryReleaseBox.Response m_responce;
        private int m_iterationStep;

        /// <summary>
        /// Deferred reward displays, in the order Init adds them; m_iterationStep indexes the next
        /// one to run.
        /// </summary>
        private List<Action> m_steps = new List<Action>();

        public void Init(Cl2Rc_TryReleaseBox.Response responce)
        {
            // Resetting the list and the index lets the same dialog be reused for another box
            // without leftover steps.
            m_responce = responce;
            m_steps.Clear();
            m_iterationStep = 0;

            if (m_responce.m_addGold > 0)
            {
                m_goldView.Init(m_responce.m_addGold);
                m_steps.Add(() => m_goldView.gameObject.SetActive(true));
            }
            if (m_responce.m_addMoney > 0)
            {
                m_moneyView.Init(m_responce.m_addMoney);
                m_steps.Add(() => m_moneyView.gameObject.SetActive(true));
            }
            // Each lambda captures its own item, so a step shows the item it was created for. Item
            // types other than the three checked add no step.
            foreach (Cl2Rc_TryReleaseBox.AdditiveItemInfo it in m_responce.m_addItems)
            {
                if (it.m_type == Cl2Rc_TryReleaseBox.EItemType.Vehicle)
                {
                    m_steps.Add(() =>
                    {
                        m_skinOrHatsView.gameObject.SetActive(true);
                        m_skinOrHatsView.InitSkin(StaticDb.Instance.vehicle[it.m_id], it.m_addCount);
                    });
                }
                if (it.m_type == Cl2Rc_TryReleaseBox.EItemType.Custom_item)
                {
                    m_steps.Add(() =>
                    {
                        m_skinOrHatsView.gameObject.SetActive(true);
                        m_skinOrHatsView.InitHat(StaticDb.Instance.custom_item[it.m_id], it.m_addCount);
                    });
                }
                if (it.m_type == Cl2Rc_TryReleaseBox.EItemType.Weapon)
                {
                    m_steps.Add(() =>
                    {
                        m_consumableView.gameObject.SetActive(true);
                        m_consumableView.Init(StaticDb.Instance.weapon[it.m_id], it.m_addCount);
                    });
                }
            }

            m_boxIcon.sprite = LevelObjects.Factory.Instance.m_boxes[responce.m_boxId].openSprite;

            // Normally overwritten at once by OnPressNextItem. It only stays as "0" when there are
            // no steps and the dialog hides itself.
            m_cartsCount.text = m_steps.Count.ToString();
            OnPressNextItem();
        }

        public void OnPressNextItem()
        {
            // Hides every view so that only the one switched on by the current step is visible.
            m_goldView.gameObject.SetActive(false);
            m_moneyView.gameObject.SetActive(false);
            m_skinOrHatsView.gameObject.SetActive(false);
            m_consumableView.gameObject.SetActive(false);

            // Example: gold 50 plus one vehicle gives 2 steps. Init shows gold with counter 1, the
            // next press shows the vehicle with counter 0, and the press after that closes the
            // dialog.
            if (m_iterationStep >= m_steps.Count)
            {
                gameObject.SetActive(false);
                return;
            }

            m_steps[m_iterationStep]();
            m_iterationStep++;
            m_cartsCount.text = (m_steps.Count - m_iterationStep).ToString();

            // Stop before Play makes each timeline start again from its beginning for every
            // reward.
            m_boxAnim.Stop();
            m_boxAnim.Play();
            m_openAnim.Stop();
            m_openAnim.Play();
        }
    }
}
