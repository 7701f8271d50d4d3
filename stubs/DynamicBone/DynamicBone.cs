// Stand-in for the DynamicBone asset (spring motion of bone chains): keeps its wind settings, moves no bones.
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
    public bool affectedByWind;
    public Vector3 m_RandomForce;
}
