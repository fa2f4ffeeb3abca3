/*
 * Holds the text and image references that KillList fills in for one kill-feed row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
  public class KillListElement : MonoBehaviour
  {
    public Text m_caster;
    public Text m_target;
    public Image m_weapon;
  }
}
