/*
 * Sets each scaled object's vertical scale to the ratio of monitor resolution height to window
 * height, never below 1, e.g. 2160 / 1080 gives 2.
 */
using UnityEngine;

public class EquipmentHUDScaler : MonoBehaviour
{
    public GameObject[] scaledObjects;
    float screenHeight;
    float resHeight;
    bool doUpdate;

	void FixedUpdate ()
    {
	    // The fields start at 0, so the first step always rescales; later steps rescale only on a
	    // change.
	    if (screenHeight != Screen.height || resHeight != Screen.currentResolution.height)
        {
            doUpdate = true;
        }
        
        if (doUpdate)
        {
            float scale = Mathf.Max(1, (float)Screen.currentResolution.height / Screen.height);

            for (int i = 0; i < scaledObjects.Length; i++)
            {
                Vector3 scale2 = scaledObjects[i].GetComponent<RectTransform>().localScale;
                scaledObjects[i].GetComponent<RectTransform>().localScale = new Vector3(scale2.x, scale, scale2.z);
            }
        }
        screenHeight = Screen.height;
        resHeight = Screen.currentResolution.height;
        doUpdate = false;
    }
}
