/*
 * References to the parts of one bundle-content row, which BundleDlg clones from a template and
 * fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class bundledlg_item : MonoBehaviour
{
    public Image image;
    public RawImage rawimage;
    public Text name;
    public GameObject price;
    public Text textPrice;
    public GameObject IconPrice;
    public GameObject imgHardPrice;
    public GameObject imgSoftPrice;
    public GameObject strikePrice;

}
