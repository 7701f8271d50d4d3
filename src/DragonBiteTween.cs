/*
 * Plays a timed bite effect whose top and bottom parts swing apart and shut again while the object
 * slides ahead of the player. Start plays the first clip, shakes the camera, shows the intro FX,
 * fixes the target and swings the parts to ±50 degrees on z. Each unpaused physics step advances
 * step and moves toward finalPos. The check and check2 flags make the stage at step 21 and the
 * closing stage at step 51 fire once each, and past step 60 both parts are hidden.
 */
using UnityEngine;

public class DragonBiteTween : MonoBehaviour {
  public Vector3 finalPos;
  public float moveSpd;
  public float facing;
  public GameObject FXintro;
  public GameObject FXoutro;
  public GameObject top;
  public GameObject bottom;
  public float step;
  public bool check;
  public bool check2;
  AudioSource source;
  public AudioClip[] sfx;

  void Start() {
    source = GetComponent<AudioSource>();
    MainScr.audioHandler.PlayOneShot(source, sfx[0]);
    // facing is the player's facing x, so finalPos is two units ahead: from x 10 with facing -1
    // the target is 8.
    facing = MainScr.PlayerObj.GetComponent<Platformer3D>().facingDirection.x;
    finalPos = new Vector3(transform.position.x + 2 * facing, transform.position.y, transform.position.z);
    CameraScript.shakeScreen(15f, 20f, 0, 30f);
    FXintro.transform.gameObject.SetActive(true);
    int duration = 30;
    float rotationMax = -50;
    Tween bottomTween = new Tween("elastic", 0, rotationMax, duration, -5, 0, delegate (float v, float t) {
      //isolating rotation on z axis
      top.transform.localRotation = Quaternion.Euler(new Vector3(top.transform.localRotation.x, top.transform.localRotation.y, v));
    }, () => {
    });
    Tween topTween = new Tween("elastic", 0, -rotationMax, duration, -5, 0, delegate (float v, float t) {
      //isolating rotation on z axis
      bottom.transform.localRotation = Quaternion.Euler(new Vector3(bottom.transform.localRotation.x, bottom.transform.localRotation.y, v));
    }, () => {
    });
  }

  private void FixedUpdate() {
    if (!MainScr.isGlobalPaused()) {
      MomoUpdate();
    }
  }

  void MomoUpdate() {
    // Counts in 60ths of a second, so with a 0.02 s fixed step each call adds 1.2 and step 60 is
    // reached after about one second.
    step += 60 * Time.deltaTime;
    transform.position = Vector3.MoveTowards(transform.position, finalPos, moveSpd * 60 * Time.deltaTime);
    if (step > 21 && !check) {
      int duration = 30;
      float rotationMax = -50;
      Tween bottomTween = new Tween("elastic", rotationMax, rotationMax - 1, duration, -0.5f, 20, delegate (float v, float t) {
        //isolating rotation on z axis
        top.transform.localRotation = Quaternion.Euler(new Vector3(top.transform.localRotation.x, top.transform.localRotation.y, v));
      }, () => {
      });
      Tween topTween = new Tween("elastic", -rotationMax, -rotationMax + 1, duration, -0.5f, 20, delegate (float v, float t) {
        //isolating rotation on z axis
        bottom.transform.localRotation = Quaternion.Euler(new Vector3(bottom.transform.localRotation.x, bottom.transform.localRotation.y, v));
      }, () => {
      });
      check = true;
    }
    // The closing stage plays the second clip, shows the outro FX, shakes again and sets a new
    // target one unit further in the facing direction.
    if (step > 51 && !check2) {
      MainScr.audioHandler.PlayOneShot(source, sfx[1]);
      finalPos = new Vector3(transform.position.x + 1 * facing, transform.position.y, transform.position.z);
      FXoutro.transform.gameObject.SetActive(true);
      CameraScript.shakeScreen(15f, 20f, 0, 30f);
      int duration = 35;
      float rotationMax = -50;
      Tween bottomTween = new Tween("elastic", rotationMax, 17, duration, -5, 1, delegate (float v, float t) {
        //isolating rotation on z axis
        top.transform.localRotation = Quaternion.Euler(new Vector3(top.transform.localRotation.x, top.transform.localRotation.y, v));
      }, () => {
      });
      Tween topTween = new Tween("elastic", rotationMax, 17, duration, -5, 1, delegate (float v, float t) {
        //isolating rotation on z axis
        bottom.transform.localRotation = Quaternion.Euler(new Vector3(bottom.transform.localRotation.x, bottom.transform.localRotation.y, v));
      }, () => {
      });
      check2 = true;
    }
    // This stays true on every later step, so both parts are deactivated again on each call.
    if (step > 60) {
      top.transform.gameObject.SetActive(false);
      bottom.transform.gameObject.SetActive(false);
    }
  }
}
