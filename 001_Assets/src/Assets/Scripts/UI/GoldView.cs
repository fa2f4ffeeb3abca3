/*
 * Shows the player's golds, or money when m_bIsMoney is set, in the attached Text and polls the
 * balance every frame. On a change it updates the text, plays an optional sound and shows an
 * optional signed amount that fades out over about one second.
 */
using MMO.Client.Unity.Reseption;
using Reseption;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
  public class GoldView : MonoBehaviour
  {
    public bool m_bIsMoney;
    public Text m_addAnim;
    public AudioSource m_audio;
    /// <summary>
    /// Balance shown last, used to work out the size of each change.
    /// </summary>
    private int m_oldCount;

    private void Start()
    {
      this.m_oldCount = this.GetVal();
      if (!this.m_bIsMoney)
        this.GetComponent<Text>().text = RcClient.Instance.Rc.Golds.ToString();
      else
        this.GetComponent<Text>().text = RcClient.Instance.Rc.Money.ToString();
      if (this.m_addAnim == null)
        return;
      this.m_addAnim.gameObject.SetActive(false);
    }

    private int GetVal()
    {
      return !this.m_bIsMoney ? RcClient.Instance.Rc.Golds : RcClient.Instance.Rc.Money;
    }

    private void Update()
    {
      if (this.GetVal() == this.m_oldCount)
        return;
      // The difference is taken before m_oldCount moves on; for example, 100 rising to 130 gives
      // 30, shown as "+30" in green.
      int diff = this.GetVal() - this.m_oldCount;
      this.m_oldCount = this.GetVal();
      this.GetComponent<Text>().text = this.GetVal().ToString();
      if (this.m_addAnim != null)
      {
        // A new change cancels the running fade so the latest amount restarts at full opacity.
        this.StopAllCoroutines();
        this.m_addAnim.gameObject.SetActive(true);
        this.StartCoroutine(this.AnimCoins(diff));
      }
      if (this.m_audio == null)
        return;
      this.m_audio.Play();
    }

    private IEnumerator AnimCoins(int diff)
    {
      if (diff > 0)
        this.m_addAnim.color = Color.green;
      else
        this.m_addAnim.color = Color.red;
      Color startColor = this.m_addAnim.color;
      this.m_addAnim.text = (diff > 0 ? "+" : string.Empty) + diff.ToString();
      float animTime = 1f;
      while (true)
      {
        yield return null;
        animTime -= Time.deltaTime;
        // Alpha equals the time left, fading from 1 until it drops below 0, which is when the
        // label hides.
        this.m_addAnim.color = new Color(startColor.r, startColor.g, startColor.b, animTime);
        if (animTime < 0.0f)
          break;
      }
      this.m_addAnim.gameObject.SetActive(false);
    }
  }
}
