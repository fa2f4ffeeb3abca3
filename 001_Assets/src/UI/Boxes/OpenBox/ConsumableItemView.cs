/*
 * Fills one consumable row in the open-box view from a weapon record: the icon looked up by weapon
 * id in the factory, the name and the count.
 */
using UnityEngine;
using UnityEngine.UI;
using MMO.DbProxy;

namespace UI.Boxes.OpenBoxDlg
{
    public class ConsumableItemView : MonoBehaviour
    {
        public Image m_icon;
        public Text m_name;
        public Text m_count;

        public void Init(StaticData.weapon weaponRec, int count)
        {
            m_icon.sprite = LevelObjects.Factory.Instance.m_weapons[weaponRec.id.Value].m_icon;
            m_name.text = weaponRec.name.Value;
            m_count.text = count.ToString();
        }
    }
}
