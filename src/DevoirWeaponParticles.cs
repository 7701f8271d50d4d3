/*
 * Ties the boss's melee particles to its current attack object by reading the EnemyDamage step on
 * each unpaused physics step; StopParticle stops them on demand.
 */
using UnityEngine;

public class DevoirWeaponParticles : MonoBehaviour {
  public DevoirBehaviour DevoirBoss;
  public GameObject MeleeParticlesInstance;
  public ParticleSystem MeleePS;

  void Start() {
    MeleePS = MeleeParticlesInstance.GetComponent<ParticleSystem>();
  }

  private void FixedUpdate() {
    if (!MainScr.isGlobalPaused()) {
      if (DevoirBoss.attack_obj_instance != null) {
        EnemyDamage AttackObjScript = DevoirBoss.attack_obj_instance.GetComponent<EnemyDamage>();
        // With first_active_frame at 20, particles start once step passes 15; past
        // last_melee_frame both calls run each step and Stop comes last.
        if (AttackObjScript.step > (AttackObjScript.first_active_frame - 5f)) {
          MeleePS.Play();
        }
        if (AttackObjScript.step > AttackObjScript.last_melee_frame) {
          MeleePS.Stop();
        }
      }
    }
  }

  public void StopParticle() {
    MeleePS.Stop();
  }
}
