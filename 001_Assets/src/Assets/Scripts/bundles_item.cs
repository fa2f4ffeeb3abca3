/*
 * Tile for one bundle with a live countdown. Clicking it opens the shared BundleDlg from
 * SelectCharacterScreen with this tile's id and end time. When IAP reports a successful purchase
 * of the same bundle, the tile hides itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UI;

public class bundle_item : MonoBehaviour
{
    public Text name;
    public Image image;
    public Text timer;
    private int m_id;
    private long m_ticks;
    private System.DateTime m_endtime;
    private SelectCharacterScreen m_characterscreen;

    // Start is called before the first frame update
    void Start()
    {
        m_characterscreen = FindObjectOfType<SelectCharacterScreen>();
    }

    public void OnDestroy()
    {
        Utils.IAP.Instance.onOperationComplete -= OnCompeteBuy;
    }
    public void Init(int id,DateTime end)
    {
        // Subscribes before the id check, so a hidden tile still listens until OnDestroy removes
        // the handler.
        Utils.IAP.Instance.onOperationComplete += OnCompeteBuy;

        if (!StaticDb.Instance.bundles.ContainsKey(id))
        {
            gameObject.SetActive(false);
            return;
        }
        m_id = id;
        m_endtime = end;
        image.sprite = LevelObjects.Factory.Instance.GetBundleSprite(id);
        name.text = StaticDb.Instance.bundles[id].name.Value;
        TimeSpan t = m_endtime.Subtract(System.DateTime.Now);
        // TotalHours is cast to int, so a 30-hour span reads "30h" instead of wrapping at days.
        timer.text = ((int)t.TotalHours).ToString("D2") + "h " + t.Minutes.ToString("D2") + "m " + t.Seconds.ToString("D2") + "s";
        gameObject.SetActive(true);
        InvokeRepeating("SecUpdate", 0.1f, 1f);
    }
    void SecUpdate()
    {
        TimeSpan t = m_endtime.Subtract(System.DateTime.Now);
        timer.text = ((int)t.TotalHours).ToString("D2") + "h " + t.Minutes.ToString("D2") + "m " + t.Seconds.ToString("D2") + "s";
    }

    /// <summary>
    /// Reuses the single dialog on the character screen, passing this tile's bundle id and end
    /// time.
    /// </summary>
    public void OnClick()
    {
        m_characterscreen.dlgBundle.Init(m_id, m_endtime);
    }

    void OnCompeteBuy(MMO.Common.IOperationHandler handler)
    {
        var h = handler as MMO.Client.Unity.Operations.Cl2Rc_TryBuyBundle.Handler;
        // The bundle id is compared so that a purchase from the other tile does not hide this one.
        if (h != null && h.Response.m_bSuccess && h.Response.m_bundleID == m_id)
        {
            gameObject.SetActive(false);
        }
    }
}
