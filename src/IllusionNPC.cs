/*
 * Turns this NPC into a boss fight when the player talks to it. Awake removes the NPC if the
 * player lacks the pendant item or if event DestroyFlag equals DestroyFlagValue. OnTalk spawns
 * BossPrefab at the NPC's position, scales its stats by the multipliers and then destroys the NPC.
 */
using UnityEngine;

public class IllusionNPC : BaseNPC {
	[Header("------------------------------")]
	public int DestroyFlag;
	public int DestroyFlagValue;
	public GameObject BossPrefab;
	public GameObject BossPosition;
	public int BossID;
	public int Music;
	public GameObject BossInstance;
	public int EnemyFacing = -1;
	[Header("Combat multipliers (ignore in doubt)")]
	public float hp_multiplier = 1;
	public float defense_multiplier = 1;
	public float stun_multiplier = 1;
	public float money_multiplier = 1;
	public int attack_multiplier = 1;

	void Awake() {
		if (!GameData.inventory.HasItem(GameData.itemDatabase.GetItemDef("pendant"))) {
			Destroy(this.gameObject);
		}
		if (GameData.current.MomoEvent[DestroyFlag] == DestroyFlagValue) {
			Destroy(this.gameObject);
		}
	}

	public override void OnTalk() {

		p3d.ClearVelocities(true);

		BossInstance = Instantiate(BossPrefab) as GameObject;
		BossInstance.transform.position = transform.position;
		CommonEnemy thisBoss = BossInstance.GetComponent<CommonEnemy> ();
		thisBoss.facingDirection.x = EnemyFacing;

		thisBoss.max_hp = thisBoss.max_hp * hp_multiplier;
		// hp is copied from the scaled max_hp so the boss starts at full health; with every
		// multiplier at 1, the stats are unchanged.
		thisBoss.hp = thisBoss.max_hp;
		thisBoss.money = thisBoss.money * money_multiplier;

		thisBoss.max_stun = thisBoss.max_stun * stun_multiplier;

		thisBoss.PhysDefense = thisBoss.PhysDefense * defense_multiplier;
		thisBoss.MagDefense = thisBoss.MagDefense * defense_multiplier;

		thisBoss.attack_multiplier = thisBoss.attack_multiplier * attack_multiplier;

		// Only BossID 1 gets extra setup: the DevoirBehaviour weapon renderer is shown, Illusion
		// is set, and the AI is unpaused, made vulnerable and alerted.
		if (BossID == 1) {
			BossInstance.GetComponent<DevoirBehaviour> ().WeaponInstance.GetComponent<Renderer> ().enabled = true;
    		BossInstance.GetComponent<DevoirBehaviour>().Illusion = true;
			thisBoss.pause_ai = false;
			thisBoss.invincible = false;
			thisBoss.alert = true;
		}

		Destroy (this.gameObject);
	}
}
