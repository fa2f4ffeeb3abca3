/*
 * Forwards the starter bundle and the rotating bundle, each with its end time, to the two
 * bundle_item tiles.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bundles : MonoBehaviour
{
    public bundle_item starterBundle;
    public bundle_item rotateBundle;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void Init(int starterID, System.DateTime starterEndTime, int rotateID, System.DateTime rotateEndTime)
    {
        starterBundle.Init(starterID, starterEndTime);
        rotateBundle.Init(rotateID, rotateEndTime);
    }
}
