/*
 * Shows a gift pickup only when OnStart finds a reason to keep it, and hands over the gift on
 * talk. OnStart asks IsMysteryGift, which looks for the current user's Steam app subkeys in the
 * Windows registry. It also keeps the object once flag 100 is above 0 or flag 99 is 1; otherwise
 * it destroys itself. Momo3 and Momo4 choose the gift, and each Give method records its own flag,
 * so the registry check no longer returns true for that gift.
 */
using System;
using Microsoft.Win32;
using UnityEngine;
using Fungus;

public class MysteryGiftNPC : BaseNPC
{
	public override void OnTalk()
	{
		// ItemGet blocks further talks once a gift has been handed over.
		if (!this.ItemGet)
		{
			this.p3d.ClearVelocities(true);
			DialogueManager component = this.main.GetComponent<DialogueManager>();
			Vector3 localPosition = new Vector3(0f, 0f, 0f);
			component.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
			if (this.Momo3)
			{
				component.push(new DialogueFunction(new Action(this.GiveMapleLeaf)));
				component.push(new DialogueWait(45));
				component.push(new DialogueText(MainScr.GetString("sys_dia60"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
			}
			if (this.Momo4)
			{
				component.push(new DialogueFunction(new Action(this.GiveFennelBlade)));
				component.push(new DialogueWait(45));
				component.push(new DialogueText(MainScr.GetString("sys_dia61"), base.transform.gameObject, new Vector2(0f, 2.5f), true, true));
			}
			component.init();
		}
	}

	public override void OnStart()
	{
		this.mysteryGift = this.IsMysteryGift();
		// This path keeps the object without checking flags 218 and 219.
		if (GameData.current.MomoEvent[100] > 0 || GameData.current.MomoEvent[99] == 1)
		{
			this.mysteryGift = true;
		}
		if (!this.mysteryGift)
		{
			UnityEngine.Object.Destroy(base.transform.gameObject);
		}
	}

	private void GiveMapleLeaf()
	{
		this.ItemGet = true;
		GameData.current.MomoEvent[218] = 1;
		Inventory inventory = GameData.inventory;
		ItemDB itemDatabase = GameData.itemDatabase;
		inventory.Add(itemDatabase.GetItem("momoleaf"), false, 1);
		string notification = MainScr.GetString("itemget_59");
		ItemNotifications.SetNotification(notification, this.NotificationIcon);
		// Detaches and stops the effect before the object is destroyed, so it is not removed along
		// with a parent.
		this.fx.transform.parent = null;
		this.fx.Stop();
		InputBoxPrompt.mode = 0;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void GiveFennelBlade()
	{
		this.ItemGet = true;
		GameData.current.MomoEvent[219] = 1;
		Inventory inventory = GameData.inventory;
		ItemDB itemDatabase = GameData.itemDatabase;
		inventory.Add(itemDatabase.GetItem("fennelsword"), false, 1);
		string notification = MainScr.GetString("itemget_60");
		ItemNotifications.SetNotification(notification, this.NotificationIcon);
		this.fx.transform.parent = null;
		this.fx.Stop();
		InputBoxPrompt.mode = 0;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private bool IsMysteryGift()
	{
		for (int i = 0; i < this.appIDs.Length; i++)
		{
			// Only whether the key exists matters; index 0 pairs with Momo3 and flag 218, index 1
			// with Momo4 and flag 219.
			RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\Valve\\Steam\\Apps\\" + this.appIDs[i].ToString(), false);
			if (registryKey != null)
			{
				if (i == 0 && this.Momo3 && GameData.current.MomoEvent[218] == 0)
				{
					return true;
				}
				if (i == 1 && this.Momo4 && GameData.current.MomoEvent[219] == 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	private int[] appIDs = new int[]
	{
		302790,
		428550
	};

	public ParticleSystem fx;

	public bool Momo3;

	public bool Momo4;

	public Sprite NotificationIcon;

	private bool ItemGet;

	private bool mysteryGift;
}
