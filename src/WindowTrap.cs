/*
 * Exposes a flag, window and enemy arrays, and an animation name to the inspector; its
 * trigger-enter handler takes no action.
 */
using UnityEngine;

public class WindowTrap : MonoBehaviour
{
    public int triggerFlag;
    public GameObject[] Windows;
    public GameObject[] EnemiesToSpawn;
    public string enemyAnim;
    bool active;

    public void OnTriggerEnter(Collider other)
    {

    }
}
