/*
 * Holds the scene references for the vehicle selection list: scrolling content and its row prefab,
 * buy, start and group-ready buttons, price and processing views, and four stat bars with their
 * values. It has no methods of its own.
 */
using MMO.Client.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class VehicleList : MonoBehaviour
    {
        public RectTransform m_content;
        public Garage.VehileListItem m_elementPrefab;
        public SelectCharacterScreen m_root;
        public Button m_startBtn;
        public Button m_buyBtn;
        public Text m_tankPrice;
        public Transform m_processingScreen;
        public Material m_disableMat;
        public ScrollRect m_rect;
        public Transform m_buyMoneyDlgPref;

        public Button m_readyBtn;
        public Button m_notReadyBtn;
        public Button m_startGroupBtn;
        public Transform m_ready;

        public Image             m_rpHpFill;
        public Text              m_rpHpValue;

        public Image             m_rpSpeedFill;
        public Text              m_rpSpeedValue;

        public Image             m_rpAttackSpeedFill;
        public Text              m_rpAttackSpeedValue;

        public Image             m_rpDamageFill;
        public Text              m_rpDamageValue;

        public Transform m_messagesView;    

        /// <summary>
        /// The row list starts empty, and nothing in this class assigns the selected row or the
        /// audio source.
        /// </summary>
        private Garage.VehileListItem m_currentSelected;
        private List<Garage.VehileListItem> m_arList = new List<Garage.VehileListItem>();
        private AudioSource m_audio;
    }
}
