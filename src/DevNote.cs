/*
 * In debug mode, draws txt as a label three units below the object, with a black copy one pixel
 * lower as a shadow.
 */
using UnityEngine;

public class DevNote : MonoBehaviour
{
    public string txt;
    public bool showOnScreen = true;

    void OnGUI()
    {
        if (MainScr.debugMode && showOnScreen)
        {
            Rect rc = new Rect(0, 0, 300, 200);
            Rect rb = new Rect(0, 0, 300, 200);
            Vector3 offset = new Vector3(0, -3, 0);
            Vector3 pp = MainScr.MainCameraObj.WorldToScreenPoint(transform.position + offset);
            rc.x = pp.x;
            // GUI y runs down from the top while screen y runs up, so the label's bottom edge sits
            // on the point.
            rc.y = Screen.height - pp.y - rc.height;

            rb.x = pp.x;
            rb.y = 1 + Screen.height - pp.y - rc.height;

            GUI.color = Color.black;
            GUI.Label(rb, txt);

            GUI.color = Color.white;
            GUI.Label(rc, txt);
        }
    }
}
