/*
 * An editing tool. While Editing is on and the mouse ray from MainScr.MainCameraObj hits a
 * collider, it spawns NumberOfObjects copies of prefab near the hit point. With ClickSpam set it
 * spawns on every frame the button is held, otherwise once per click.
 */
using UnityEngine;

public class PainterIngame : MonoBehaviour {
    private Ray ray;
    private RaycastHit hit;
    public bool Editing;
    public bool ClickSpam;
    public float Radius;
    public int NumberOfObjects;
    public float HeightPadding;
    public GameObject prefab;    
    private GameObject instance;

    void Update () {
        ray = MainScr.MainCameraObj.ScreenPointToRay (Input.mousePosition);
        if (Editing) {
            if (Physics.Raycast (ray, out hit)) {
                if (ClickSpam) {
                    if (Input.GetMouseButton (0)) {
                        Spawn ();
                    }
                } else if (!ClickSpam) {
                    if (Input.GetMouseButtonDown (0)) {
                        Spawn ();
                    }
                }
            }
        }
    }

    private void Spawn () {
        for (int i = 0; i < NumberOfObjects; i++) {
            // Offsets run from 0 to Radius only, so copies land in the +x/+z square from the hit
            // point, lifted by HeightPadding.
            GameObject Go = Instantiate (prefab, new Vector3 (hit.point.x + Random.Range (0, Radius), hit.point.y + HeightPadding, hit.point.z + Random.Range (0, Radius)), Quaternion.identity);
        }
    }
}
