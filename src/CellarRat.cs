/*
 * Wanders a sprite left and right near its starting x on a repeating, randomized cycle driven by a
 * step counter.
 */
using UnityEngine;

public class CellarRat : MonoBehaviour
{
	public SpriteRenderer sprite;
	public float spd;
	public float step;
	float stopStep;

	float initX;

	public int facing = 1;               // 1 right

	void FacingRNG()
	{
		int Rand = Random.Range(0, 2);

		if (Rand == 1)
			facing = 1;
		else
			facing = -1;

		// The random facing is overridden beyond 5 units from initX, turning the rat back.
		if (this.transform.position.x > initX + 5)
		{
			facing = -1;
		}
		else if (this.transform.position.x < initX - 5)
		{
			facing = 1;
		}

		sprite.transform.localScale = new Vector3(facing * 0.1f, 0.1f, 1);
	}

	void Start()
    {
		initX = this.transform.position.x;
		FacingRNG();
		stopStep = Random.Range(10f, 30f);
    }

    void FixedUpdate()
    {
        step += 60f * Time.deltaTime;

        if (step > 8 && step < 9) {
		        FacingRNG();
		}

		if (step > 10 && step < 20) {
			spd = Random.Range(0f, 0.2f) * facing;
		}

		if (step > 20 + stopStep) {
			spd = 0;
		}

		// Restarting at a random step, for example -60, adds an idle pause before the next turn.
		if (step > 180) {
			stopStep = Random.Range(0f, 30f);
			step = Random.Range(-120f, 5f);
		}

		this.transform.position = new Vector3(this.transform.position.x + spd, this.transform.position.y, this.transform.position.z);
    }
}
