/*
 * Starts the Saora boss fight when the player enters this trigger: the music fades, every door
 * object is switched on, the boss HP bar targets SaoraHuman, and the boss's AI and damage are
 * turned on. Start removes the trigger if event 109 is already 1, and the trigger destroys itself
 * once used, so the fight starts only once.
 */
using UnityEngine;

public class SaoraBossTrigger : MonoBehaviour {

	public CommonEnemy SaoraHuman;
	public GameObject[] Doors;

	private void Start()
	{
		if (GameData.current.MomoEvent[109] == 1)
		{
			Destroy(gameObject);
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<PlayerScr>())
		{
			MainScr.MusicControllerObj.GetComponent<MusicController>().fadeOut = true;
			for(int i = 0; i < Doors.Length; i++)
            {
                Doors[i].transform.gameObject.SetActive(true);
            }

			BossNamesScr.bossname = "boss_02";
			BossHPBarScr.BossEnemyComponent = SaoraHuman;
			BossHPBarScr.active = true;

			SaoraHuman.GetComponent<CommonEnemy>().pause_ai = false;
			SaoraHuman.GetComponent<CommonEnemy>().invincible = false;
			Destroy(gameObject);
		}

	}

}
