/*
 * Runs the boss intro cutscene and hands control over to the fight. Awake caches references and,
 * if MomoEvent[82] is 1, destroys both the boss and this cutscene. Each physics step calls
 * BlurUpdate, MainCutsceneSequence and PostCutsceneSequence in that order. The first time step is
 * above zero, the main sequence pushes one long script onto the DialogueManager: waits, fades,
 * moves, camera follows, FX, blur pulses, music and lines, with small helper methods queued as
 * DialogueFunction callbacks. The post sequence then waits two seconds after cutsceneOver,
 * restores the battle state and destroys the cutscene.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class devoirintrocutscene : BaseCutscene {
  [Header("Devoir Cut Specifics")]
  public GameObject[] Camera;
  /// <summary>
  /// MoonLightShaft is played only in PostCutsceneSequence, once the battle state is restored.
  /// </summary>
  public ParticleSystem KoyorinFX;
  public ParticleSystem ShunpoFX;
  public ParticleSystem MoonLightShaft;
  public GameObject DevoirTower;
  /// <summary>
  /// Recorded in Awake; ResetTower moves the tower back here after the script shifts it.
  /// </summary>
  public Vector3 TowerInitPos;
  public GameObject ParticleInstance;
  public GameObject BossDoor;
  public GameObject BossObj;
  public GameObject BG1;
  public GameObject BG2;
  public GameObject DevoirTowerPos;
  public GameObject DevoirTowerPos2;
  public GameObject SemillaCutPos;
  public GameObject FranCutPos;
  public GameObject DevoirCutPos;
  public GameObject DevoirCutPos2;
  public GameObject BossBattlePos;
  public GameObject PlayerBattlePos;
  AudioSource source;
  public AudioClip[] sfx;

  private void Awake() {
    main = MainScr.MainObj;
    // This class reads checks[0] and checks[5] as one-shot guards.
    checks = new bool[16];
    source = GetComponent<AudioSource>();
    // The main camera's blur is cached so PostCutsceneSequence can disable it and zero its
    // intensity.
    BlurFX = MainScr.MainCameraObj.GetComponent<BlurOptimized>();
    TowerInitPos = DevoirTower.transform.position;
    // When this event value is 1, both the boss object and this cutscene object are destroyed.
    if (GameData.current.MomoEvent[82] == 1) {
      Destroy(BossObj.gameObject);
      Destroy(gameObject);
    }
  }

  void ResetTower() {
    DevoirTower.transform.position = TowerInitPos;
  }

  /// <summary>
  /// These facing helpers set facingDirection on Devoir's BaseNPCProperties; DevoirFaceRight is the
  /// one queued in the script.
  /// </summary>
  void DevoirFaceLeft() {
    MainScr.NPCDevoirObj.GetComponent<BaseNPCProperties>().facingDirection = new Vector3(-1f, 0f, 0f);
  }

  void DevoirFaceRight() {
    MainScr.NPCDevoirObj.GetComponent<BaseNPCProperties>().facingDirection = new Vector3(1f, 0f, 0f);
  }

  void KoyorinFXPlay() {
    KoyorinFX.Play();
  }

  void ShunpoFXPlay() {
    ShunpoFX.Play();
  }

  void DevoirLand() {
  }

  /// <summary>
  /// Sets the global _CharLightVector for every shader that reads it; ResetLight leaves restoring
  /// it to MainScr.
  /// </summary>
  public void SetLight2() {
    Shader.SetGlobalVector("_CharLightVector", new Vector4(0f, 9f, -2f, 0f));
  }

  public void ResetLight() {
    MainScr.ResetLight();
  }

  void MainCutsceneSequence() {
    // Skip input is checked only while the cutscene is active.
    if (active) {
      CheckSkip();
    }
    // checks[0] ensures the script is pushed and init is called only once.
    if (step > 0f && !checks[0]) {
      DialogueManager DiaManager = main.GetComponent<DialogueManager>();
      Vector3 FranSword = new Vector3(0f, 0f, 0f);
      DiaManager.push(new DialogueFunction(ManageStep, 1));
      DiaManager.push(new DialogueFunction(FadeIn, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
      DiaManager.push(new DialogueFunction(MusicFade));
      DiaManager.push(new DialogueWait(210));
      // After the 210 wait, Devoir is activated, and she, the player and the tower are positioned,
      // faced and animated before the black screen fades out.
      DiaManager.push(new DialogueActivateObject(MainScr.NPCDevoirObj));
      DiaManager.push(new DialoguePositionObject(MainScr.PlayerObj, SemillaCutPos.transform.position));
      DiaManager.push(new DialoguePositionObject(MainScr.NPCDevoirObj, DevoirCutPos.transform.position));
      DiaManager.push(new DialoguePositionObject(DevoirTower, DevoirTowerPos.transform.position));
      DiaManager.push(new DialogueNPCFacing(MainScr.NPCDevoirObj, -1));
      DiaManager.push(new DialogueFunction(PlayerFaceLeft));
      DiaManager.push(new DialogueFunction(DevoirFaceRight));
      DiaManager.push(new DialogueAnimPlay(MainScr.PlayerObj.GetComponent<Animator>(), "PlayerIdle", -1, 0f));
      DiaManager.push(new DialogueAnimPlay(MainScr.NPCDevoirObj.GetComponent<Animator>(), "Intro1", -1, 0f));
      DiaManager.push(new DialogueFunction(FadeOut, CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow));
      DiaManager.push(new DialogueFunction(AllowSkipTrue));
      DiaManager.push(new DialogueFunction(MusicControl, 3));
      // BG1 and BG2 are swapped for the tower shots. They are swapped back later, together with
      // ResetTower, before Devoir lands.
      DiaManager.push(new DialogueDeactivateObject(BG1));
      DiaManager.push(new DialogueActivateObject(BG2));
      DiaManager.push(new DialogueFunction(CameraZoom, 5f, 50f));
      DiaManager.push(new DialogueCamFollow(Camera[3], -1));
      DiaManager.push(new DialogueCamFollow(Camera[4], 6f));
      DiaManager.push(new DialoguePlaySound(source, sfx[1]));
      DiaManager.push(new DialogueWait(210));
      DiaManager.push(new DialoguePositionObject(DevoirTower, DevoirTowerPos2.transform.position));
      DiaManager.push(new DialogueFunction(CameraZoom, 2f, 50f));
      DiaManager.push(new DialogueCamFollow(Camera[0], -1));
      DiaManager.push(new DialogueCamFollow(Camera[1], 0.5f));
      DiaManager.push(new DialogueWait(120 * 2));
      DiaManager.push(new DialogueFunction(MusicControl, 20));
      // Devoir's first line uses the Girl1 voice, and every DialogueText is preceded by a
      // DialogueAnimMouth for the same speaker.
      DiaManager.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
      DiaManager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
      DiaManager.push(new DialogueText(MainScr.GetString("devoir_dia01a"), MainScr.NPCDevoirObj, new Vector2(0f, 2.5f)));
      DiaManager.push(new DialogueCamFollow(Camera[2], -1));
      DiaManager.push(new DialogueFunction(CameraZoom, 0.5f, 50f));
      DiaManager.push(new DialoguePlaySound(source, sfx[0]));
      DiaManager.push(new DialoguePlaySound(source, sfx[3]));
      DiaManager.push(new DialogueFunction(KoyorinFXPlay));
      DiaManager.push(new DialogueFunction(SetLight2));
      DiaManager.push(new DialogueAnimPlay(MainScr.NPCDevoirObj.GetComponent<Animator>(), "Intro2", -1, 0f));
      // The blur alternates between 3.0 and 0.0 with a 30 wait after each change, then holds at
      // 0.0 for 90 before the light is reset.
      DiaManager.push(new DialogueFunction(ActivateBlur, 3.0f, 0.5f));
      DiaManager.push(new DialogueWait(30));
      DiaManager.push(new DialogueFunction(ActivateBlur, 0.0f, 0.25f));
      DiaManager.push(new DialogueWait(30));
      DiaManager.push(new DialogueFunction(ActivateBlur, 3.0f, 0.05f));
      DiaManager.push(new DialogueWait(30));
      DiaManager.push(new DialogueFunction(ActivateBlur, 0.0f, 0.25f));
      DiaManager.push(new DialogueWait(30));
      DiaManager.push(new DialogueFunction(ActivateBlur, 3.0f, 0.05f));
      DiaManager.push(new DialogueWait(30));
      DiaManager.push(new DialogueFunction(ActivateBlur, 0.0f, 0.5f));
      DiaManager.push(new DialogueWait(30 * 3));
      DiaManager.push(new DialogueFunction(ResetLight));
      DiaManager.push(new DialogueFunction(CameraZoom, 2f, 50f));
      DiaManager.push(new DialogueAnimPlay(MainScr.NPCDevoirObj.GetComponent<Animator>(), "Intro4", -1, 0f));
      DiaManager.push(new DialogueWait(45));
      // The Shunpo FX, its sound and Devoir's move to DevoirCutPos2 are pushed together, followed
      // by Fran appearing at FranCutPos in battle idle.
      DiaManager.push(new DialogueFunction(ShunpoFXPlay));
      DiaManager.push(new DialoguePlaySound(source, sfx[2]));
      DiaManager.push(new DialoguePositionObject(MainScr.NPCDevoirObj, DevoirCutPos2.transform.position));
      DiaManager.push(new DialogueActivateObject(MainScr.NPCFranObj));
      DiaManager.push(new DialoguePositionObject(MainScr.NPCFranObj, FranCutPos.transform.position));
      DiaManager.push(new DialogueNPCFacing(MainScr.NPCFranObj, -1));
      DiaManager.push(new DialogueAnimPlay(MainScr.NPCFranObj.GetComponent<Animator>(), "BattleIdle", -1, 0f));
      DiaManager.push(new DialogueWait(60));
      DiaManager.push(new DialogueDeactivateObject(BG2));
      DiaManager.push(new DialogueActivateObject(BG1));
      DiaManager.push(new DialogueFunction(ResetTower));
      DiaManager.push(new DialogueFunction(DevoirLand));
      DiaManager.push(new DialogueFunction(ShakeScreen, 10, 30));
      DiaManager.push(new DialogueAnimPlay(MainScr.NPCDevoirObj.GetComponent<Animator>(), "Intro5", -1, 0f));
      DiaManager.push(new DialogueFunction(CameraZoom, 2.25f, 50f));
      DiaManager.push(new DialogueCamFollow(Camera[7], -1));
      DiaManager.push(new DialogueWait(5));
      DiaManager.push(new DialogueWait(100));
      DiaManager.push(new DialogueCamFollow(Camera[6], 3f));
      DiaManager.push(new DialogueFunction(CameraZoom, 4f, 0.051f));
      DiaManager.push(new DialogueWait(3 * 60));
      DiaManager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
      DiaManager.push(new DialogueText(MainScr.GetString("devoir_dia01b"), MainScr.NPCFranObj, new Vector2(0f, 2.5f)));
      DiaManager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
      DiaManager.push(new DialogueText(MainScr.GetString("devoir_dia01c"), MainScr.NPCDevoirObj, new Vector2(0f, 2.5f)));
      DiaManager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
      DiaManager.push(new DialogueText(MainScr.GetString("devoir_dia01d"), MainScr.NPCFranObj, new Vector2(0f, 2.5f)));
      DiaManager.push(new DialogueAnimPlay(MainScr.NPCDevoirObj.GetComponent<Animator>(), "Intro6", -1, 0f));
      DiaManager.push(new DialogueWait(2 * 60));
      DiaManager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
      DiaManager.push(new DialogueText(MainScr.GetString("devoir_dia02"), MainScr.NPCDevoirObj, new Vector2(0f, 2.5f)));
      DiaManager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
      DiaManager.push(new DialogueText(MainScr.GetString("devoir_dia03"), MainScr.NPCDevoirObj, new Vector2(0f, 2.5f)));
      DiaManager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
      DiaManager.push(new DialogueText(MainScr.GetString("devoir_dia04a"), MainScr.NPCDevoirObj, new Vector2(0f, 2.5f)));
      DiaManager.push(new DialogueAnimMouth(MainScr.NPCFranObj));
      DiaManager.push(new DialogueText(MainScr.GetString("devoir_dia04b"), MainScr.NPCFranObj, new Vector2(0f, 2.5f)));
      // The music fades between two of Devoir's lines. MusicControl is then called with 17 before
      // the final line, the same number PostCutsceneSequence compares against currentBGM.
      DiaManager.push(new DialogueFunction(MusicFade));
      DiaManager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
      DiaManager.push(new DialogueText(MainScr.GetString("devoir_dia04c"), MainScr.NPCDevoirObj, new Vector2(0f, 2.5f)));
      DiaManager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
      DiaManager.push(new DialogueText(MainScr.GetString("devoir_dia04d"), MainScr.NPCDevoirObj, new Vector2(0f, 2.5f)));
      // MUSIC
      DiaManager.push(new DialogueFunction(MusicControl, 17));
      DiaManager.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
      DiaManager.push(new DialogueTextWait(MainScr.GetString("devoir_dia05"), MainScr.NPCDevoirObj, new Vector2(0f, 2.5f), 100, true));
      // ManageStep is queued with 1 at the very start of the script and with 0 at the very end.
      DiaManager.push(new DialogueFunction(ManageStep, 0));
      DiaManager.push(new DialogueWait(5, true));
      DiaManager.init();
      checks[0] = true;
    }
    // Once step passes 30, EndCutscene runs a single time, guarded by checks[5].
    if (step > 30.0f && !checks[5]) {
      EndCutscene();
      checks[5] = true;
    }
  }

  protected override void PostCutsceneSequence() {
    if (cutsceneOver) {
      // endCutsceneStep counts 60ths of a second, so the 2 * 60 below is two seconds after the
      // cutscene ends.
      endCutsceneStep += 60 * Time.deltaTime;
    }
    if (endCutsceneStep > 2 * 60f) {
      // Song 17 is started only when it isn't already the current BGM, so a running track isn't
      // restarted.
      if (MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM != 17) {
        MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(17, true, true);
      }
      ResetLight();
      // The screen effects are undone: fade, letterbox and blur are turned off, and the camera is
      // reset to follow the player again.
      CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = CutsceneBlackScreen.CutsceneBlackScreenFadeSpdSlow;
      CutsceneBlackScreen.fade = false;
      CutsceneLetterBox.active = false;
      BlurFX.enabled = false;
      BlurFX.blurIntensity = 0f;
      MainScr.CameraScript2D.ResetCamera();
      CameraScript2D.CameraFollowTarget = MainScr.PlayerObj;
      // Both NPCs get ResetToOOB, while the player and the boss move to their battle positions and
      // keep a z from the scene.
      MainScr.NPCFranObj.GetComponent<FranNPCProperties>().ResetToOOB();
      MainScr.NPCDevoirObj.GetComponent<DevoirNPCProperties>().ResetToOOB();
      MainScr.PlayerObj.transform.position = new Vector3(PlayerBattlePos.transform.position.x, PlayerBattlePos.transform.position.y, MainScr.PlayerObj.transform.position.z);
      // The boss takes its z from the NPC Devoir, not from its own position.
      BossObj.transform.position = new Vector3(BossBattlePos.transform.position.x, BossBattlePos.transform.position.y, MainScr.NPCDevoirObj.transform.position.z);
      BG1.transform.gameObject.SetActive(true);
      BG2.transform.gameObject.SetActive(false);
      MainScr.GameHUDObj.transform.gameObject.SetActive(true);
      MainScr.sys_cutscene = 0;
      PlayerFaceLeft();
      MoonLightShaft.Play();
      ResetTower();
      // Shows the boss weapon renderer and releases the boss: its AI is unpaused, it is no longer
      // invincible, and it is alerted.
      BossObj.GetComponent<DevoirBehaviour>().WeaponInstance.GetComponent<Renderer>().enabled = true;
      BossObj.GetComponent<CommonEnemy>().pause_ai = false;
      BossObj.GetComponent<CommonEnemy>().invincible = false;
      BossObj.GetComponent<CommonEnemy>().alert = true;
      // Destroying the cutscene ends these per-step checks, which would otherwise repeat on every
      // step past two seconds.
      Destroy(gameObject);
    }
  }

  /// <summary>
  /// BlurUpdate runs every step, before both sequences.
  /// </summary>
  private void FixedUpdate() {
    BlurUpdate();
    MainCutsceneSequence();
    PostCutsceneSequence();
  }
}
