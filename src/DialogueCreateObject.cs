/*
 * Spawns a copy of a prefab at a fixed position and rotation, then advances; this action does not
 * keep the new instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueCreateObject : DialogueAction
{
	private GameObject prefab;
	private Vector3 position;
	private Quaternion rotation;
	
	public DialogueCreateObject(GameObject p, Vector3 pos, Quaternion rot)
	{
		this.prefab = p;
		this.position = pos;
		this.rotation = rot;
	}
	
		/// <summary>
		/// Without a rotation, the identity quaternion (0, 0, 0, 1) is used, meaning no rotation.
		/// </summary>
		public DialogueCreateObject(GameObject p, Vector3 pos)
		{
			this.prefab = p;
			this.position = pos;
			this.rotation = new Quaternion(0, 0, 0, 1);
		}
	
	public override void start()
	{
		GameObject.Instantiate(this.prefab, this.position, this.rotation);
		this.manager.next(false, false);
	}
}
