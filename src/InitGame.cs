/*
 * Loads the Persistent scene additively in Start, then polls each physics step until it is loaded,
 * makes it active and destroys this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitGame : MonoBehaviour {
    public bool loaded = false;

    Scene sc_load;
    void Start () {
        SceneManager.LoadScene("Persistent", LoadSceneMode.Additive);
        sc_load = SceneManager.GetSceneByName("Persistent");
    }

    void FixedUpdate () {
        if (sc_load.isLoaded) {
            loaded = true;
            SceneManager.SetActiveScene(sc_load);
            Destroy(gameObject);
        }
    }
}
