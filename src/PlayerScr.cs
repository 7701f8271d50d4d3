/*
 * Start instantiates the first two weapon prefabs as hidden objects. The array is sized to the
 * prefab count, so it needs at least two prefabs, and any further slots stay null.
 */
using System;
using UnityEngine;

public class PlayerScr : MonoBehaviour
{
	private void Start()
	{
		this.WeaponInstance = new GameObject[this.WeaponPrefab.Length];
		this.WeaponInstance[0] = UnityEngine.Object.Instantiate<GameObject>(this.WeaponPrefab[0]);
		this.WeaponInstance[0].transform.gameObject.SetActive(false);
		this.WeaponInstance[1] = UnityEngine.Object.Instantiate<GameObject>(this.WeaponPrefab[1]);
		this.WeaponInstance[1].transform.gameObject.SetActive(false);
	}

	public Transform ScabbardBone;

	public GameObject ScabbardPrefab;

	public GameObject ScabbardInstance;

	public GameObject[] WeaponPrefab;

	public GameObject[] WeaponInstance;
}
