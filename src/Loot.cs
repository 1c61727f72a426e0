/*
 * Exposes the loot count through the last-awoken instance, set in Awake.
 */
using UnityEngine;

public class Loot : MonoBehaviour
{
	private static Loot L = null;
	public static Loot instance { get { return L; } }

	public int LootCount;

	void Awake()
	{
		L = this;
	}

	public int getCurrentLoot()
	{
		return LootCount;
	}
}
