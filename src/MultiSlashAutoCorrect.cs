/*
 * When this object is destroyed and the player is alive, restores the player's control state. It
 * plays ShunpoFx, blocks actions with canActTimer set to 31, clears invincibility frames and the
 * position lock, and sets the global hurt colour to transparent white. It also shows the model
 * again and restarts the PlayerBrake animation, adding a backward push when no cutscene is
 * running.
 */
using UnityEngine;

public class MultiSlashAutoCorrect : MonoBehaviour
{
    public Vector2 initPos;
    public Vector2 offset;
    public float step;
    public float rdmOffset;
    public float spd;
    public float freq;

    private void OnDestroy()
    {
        // Needs MainScr.PlayerObj set, because GetComponent is called on it directly.
        Platformer3D plrScr = MainScr.PlayerObj.GetComponent<Platformer3D>();
        if (plrScr != null && !Platformer3D.Dead)
        {
            plrScr.ShunpoFx.Play();
            plrScr.canAct = false;
            plrScr.canActTimer = 31;
            plrScr.invincibility_frames = 0;
            plrScr.LockedPosition = false;
            Color hurtColor = new Color(1, 1, 1, 0);
            Shader.SetGlobalColor("_PlayerHurtColor", hurtColor);
            plrScr.model.transform.gameObject.SetActive(true);
            if (MainScr.sys_cutscene == 0)
            {
                // Pushes against the facing direction: a facing x of 1 gives a velocity of -45 on
                // x.
                plrScr.forwardExtraVelocity = new Vector3(-45 * plrScr.facingDirection.x, 0, 0);
            }
            MainScr.PlayerObj.GetComponent<Animator>().Play("PlayerBrake", -1, 0.0f);
        }
    }
}
