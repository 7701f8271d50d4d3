/*
 * Dims the attached light by 0.05 per 60 Hz tick, destroying it when dark.
 */
using UnityEngine;

public class ImpactPointLight : MonoBehaviour {

	Light light;

	void Awake() {
		light = GetComponent<Light>();
	}

	void FixedUpdate() {
		light.intensity -= 0.05f * Time.deltaTime * 60;
		if (light.intensity <= 0) {
			Destroy(this.gameObject);
		}
	}

}
