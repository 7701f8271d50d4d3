/*
 * On Start, writes flagValue into game flag number flag.
 */
using UnityEngine;

public class TriggerFlag : MonoBehaviour 
{
	public int flag;
	public int flagValue;
	public string description;

	void Start()
	{
		GameData.SetFlag (flag, flagValue);
	}
}
