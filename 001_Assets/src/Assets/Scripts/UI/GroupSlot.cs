/*
 * Shows one party slot as either empty or as a member's name with a ready or not-ready marker,
 * keeping exactly one of its three state objects active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Group
{
  public class GroupSlot : MonoBehaviour
  {
    public Transform m_stateFree;
    public Transform m_stateNoReady;
    public Transform m_stateReady;
    public Text m_name;

    /// <summary>
    /// Account of the member shown; SetFree leaves the previous value in place.
    /// </summary>
    public int AccountId { get; set; }

    /// <summary>
    /// Shows the name and turns on the ready or the not-ready marker according to ready.
    /// </summary>
    public void SetFull(string name, int id, bool ready)
    {
      this.AccountId = id;
      this.m_stateFree.gameObject.SetActive(false);
      if (ready)
      {
        this.m_stateNoReady.gameObject.SetActive(false);
        this.m_stateReady.gameObject.SetActive(true);
      }
      else
      {
        this.m_stateNoReady.gameObject.SetActive(true);
        this.m_stateReady.gameObject.SetActive(false);
      }
      this.m_name.gameObject.SetActive(true);
      this.m_name.text = name;
    }

    public void SetFree()
    {
      this.m_stateFree.gameObject.SetActive(true);
      this.m_stateNoReady.gameObject.SetActive(false);
      this.m_stateReady.gameObject.SetActive(false);
      this.m_name.gameObject.SetActive(false);
    }
  }
}
