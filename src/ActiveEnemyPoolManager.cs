/*
 * Keeps the list of enemies currently in play and, once SetInitialValues has run, calls
 * EnemyUpdate on every listed enemy each frame from an endless MEC coroutine in the SlowUpdate
 * segment. EnemyPools adds and removes the entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MEC;

public class ActiveEnemyPoolManager : MonoBehaviour
{
	private EnemyPools EP;

	private List<GameObject> ActiveEnemyPool;

	public void SetInitialValues(EnemyPools ep)
	{
		EP = ep;
		// The list stays null until this runs, so SetInitialValues has to come before any add,
		// remove or count call.
		ActiveEnemyPool = new List<GameObject> ();
		Timing.RunCoroutine (ActiveEnemiesLoop (), Segment.SlowUpdate);
	}

	public void ActivePool_ADD(GameObject enemyToAdd, Vector3 WarpToLocation)
	{
		ActiveEnemyPool.Add (enemyToAdd);
	}

	public void ActivePool_REMOVE(GameObject enemyToRemove)
	{
		ActiveEnemyPool.Remove (enemyToRemove);
	}

	public GameObject ActivePool_REMOVEAT(int index)
	{
		GameObject obj = ActiveEnemyPool[index];
		ActiveEnemyPool.RemoveAt (index);
		return obj;
	}

	public GameObject ActivePool_GET(int index)
	{
		return ActiveEnemyPool[index];
	}

	public int ActivePoolCount()
	{
		return ActiveEnemyPool.Count;
	}

	IEnumerator<float> ActiveEnemiesLoop()
	{
		while (true)
		{
			for (int i = 0; i < ActiveEnemyPool.Count; i++)
			{
				GameObject obj = ActiveEnemyPool[i];
				// Every entry must carry an EnemyLifecycle; the component is looked up again on
				// each pass.
				EnemyLifecycle ELC = obj.GetComponent<EnemyLifecycle> ();
				ELC.EnemyUpdate();

			}
			
			yield return Timing.WaitForOneFrame;
			
		}
	}
}
