/*
 * Shows the player's HP as "current / max" when ShowHP is set, and the player level otherwise,
 * rewritten every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHPDisplay : MonoBehaviour
{
	private void Awake()
	{
		this.hpText = base.GetComponent<Text>();
	}

	private void Update()
	{
		if (this.ShowHP)
		{
			this.hpText.text = Platformer3D.player_hp.ToString() + " / " + Platformer3D.player_maxhp.ToString();
			return;
		}
		this.hpText.text = Platformer3D.player_level.ToString();
	}

	public bool ShowHP;

	public bool ShowXP;

	private Text hpText;
}
