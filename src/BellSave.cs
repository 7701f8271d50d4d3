using System.Collections.Generic;
using UnityEngine;

public class BellSave : MonoBehaviour
{

    public Rigidbody hingeRigidbody;
    public AudioSource audioSource;
    public ParticleSystem PS;

    private float lerpTimer = 0f;
    private List<GameObject> InstancesHit;

    //Fx
    public GameObject HitFxPrefab;
    private GameObject HitFxInstance;

    // Start is called before the first frame update
    void Start()
    {
        InstancesHit = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        //check if hingeRigidbody has finished moving
        if (hingeRigidbody.IsSleeping()) {
            GameObject upperCap = hingeRigidbody.gameObject;
            // Lerp with a growing timer eases the bell back to rest; from about one second asleep
            // onward it snaps fully upright.
            upperCap.transform.localRotation = Quaternion.Lerp(upperCap.transform.localRotation, new Quaternion(0, 0, 0, 1), lerpTimer);
            lerpTimer += Time.deltaTime;
        }
        else
            lerpTimer = 0;
    }

    void OnTriggerStay(Collider other) {
        PlayerDamage pd = other.GetComponent<PlayerDamage>();
        PlayerArrow pa = other.GetComponent<PlayerArrow>();
        // Arrows and damage objects already in the list are ignored, so one swing rings the bell
        // only once.
        if (pd != null && pa == null && pd.active && pd.enabled && !InstancesHit.Contains(pd.gameObject)) {
            //Fx
            HitFxInstance = (GameObject)Instantiate(HitFxPrefab);
            HitFxInstance.transform.position = transform.position;
            hingeRigidbody.AddForce(other.transform.forward * 800.0f);
            audioSource.pitch = Random.Range(0.995f, 1.005f);
            audioSource.Play();
            PS.Play();
            //add all parent & child references in here, to prevent spamming it
            if (other.transform.parent != null)
                AddHit(other.transform.parent.gameObject);
            AddHit(other.transform.gameObject);
            //add all children references
            for (int i = 0; i < other.transform.childCount; i++) {
                if (other.transform.GetChild(i).gameObject != null)
                    AddHit(other.transform.GetChild(i).gameObject);
            }
            // Destroyed objects compare equal to null in Unity and are dropped so the list does
            // not keep growing.
            CleanUpHits();
        }
    }

    //adds game object to the list of gameobjects to reference, to ensure that everything only gets hit hard once
    private void AddHit(GameObject hit) {
        if (!InstancesHit.Contains(hit))
            InstancesHit.Add(hit);
    }

    //remove any list members that aren't in existence anymore.
    private void CleanUpHits() {
        for (int i = InstancesHit.Count - 1; i >= 0; i--) {
            GameObject go = InstancesHit[i];
            if (go == null)
                InstancesHit.RemoveAt(i);
        }
    }
}
