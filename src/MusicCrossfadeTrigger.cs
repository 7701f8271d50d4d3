/*
 * A trigger volume. While the player stands in it, it switches MusicController to musicID through
 * PlaySongExt, which resumes a saved position, or it fades the music out when musicID is -1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicCrossfadeTrigger : MonoBehaviour
{
    private MusicController MJ;
    public int musicID = -1;

    void Awake ()
    {
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        if (gameObject.layer != 2) {
            gameObject.layer = 2;
        }
        
        MJ = MainScr.MusicControllerObj.GetComponent<MusicController> ();
    }

    public void OnTriggerStay (Collider other)
    {
        if (other.GetComponent<PlayerScr> ()) {
            if (musicID != -1) {
                if (MJ.currentBGM != musicID) {
                    MJ.PlaySongExt (musicID, true, true);
                }
            } else if (musicID == -1) {
				// Fade out the music if musicID is -1
                MJ.currentBGM = musicID;
                MJ.fadeOut = true;
            }
        }
    }
}
