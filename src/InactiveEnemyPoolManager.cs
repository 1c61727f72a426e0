/*
 * Holds the parked enemies for EnemyPools. Adding one first calls OnInactive to stop its tagged
 * coroutines, and EnemyPools always takes index 0, so the oldest parked enemy is reused first.
 */
using UnityEngine;
using System.Collections.Generic;
using MEC;

public class InactiveEnemyPoolManager : MonoBehaviour
{
	private EnemyPools EP;
	
	private List<GameObject> InactiveEnemyPool;
	
	public void SetInitialValues(EnemyPools ep)
	{
		EP = ep;
		InactiveEnemyPool = new List<GameObject> ();
	}
	
	public void InactivePool_ADD(GameObject enemyToAdd)
	{
		enemyToAdd.GetComponent<EnemyLifecycle> ().OnInactive ();
		InactiveEnemyPool.Add (enemyToAdd);
	}
	
	public GameObject InactivePool_REMOVE(int index)
	{
		GameObject obj = InactiveEnemyPool[index];
		InactiveEnemyPool.RemoveAt (index);
		return obj;
	}
	
	public GameObject InactivePool_GET(int index)
	{
		return InactiveEnemyPool[index];
	}
	
	public int InactivePoolCount()
	{
		return InactiveEnemyPool.Count;
	}
}
