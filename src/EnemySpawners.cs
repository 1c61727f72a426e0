/*
 * While PlaySceneManager reports the game as on, this activates one pooled enemy every
 * enemySpawnPeriodSeconds and warps it to the next spawn point in round-robin order.
 */
using UnityEngine;
using System.Collections.Generic;
using MEC;

public class EnemySpawners : MonoBehaviour
{
	private static EnemySpawners ES = null;
	public static EnemySpawners instance { get { return ES; } }

	private EnemyPools EP;
	private float timeOfNextEnemySpawn;
	private GameObject newestEnemyInPlay;
	
	[SerializeField] private List<Transform> SpawnPoints;
	private int nextSpawnPoint;

	public float enemySpawnPeriodSeconds;
	
	void Awake()
	{
		ES = this;
	}
	
	void Start()
	{
		EP = EnemyPools.instance;
		timeOfNextEnemySpawn = Time.time + enemySpawnPeriodSeconds;
	}

	private void incSpawnPointIndex()
	{
		nextSpawnPoint ++;
		if (nextSpawnPoint >= SpawnPoints.Count)
			nextSpawnPoint = 0;
	}

	void Update()
	{
		if(PlaySceneManager.instance.GameOn)
		if (Time.time >= timeOfNextEnemySpawn)
		{
			// The next spawn is scheduled from now even when the pool is empty, so that period
			// passes with no spawn.
			timeOfNextEnemySpawn = Time.time + enemySpawnPeriodSeconds;
			// The position passed here is not where the enemy ends up; OnActive warps it to the
			// spawn point.
			newestEnemyInPlay = EP.ActivateEnemy(Vector3.zero);
			if (newestEnemyInPlay != null)
			{
				newestEnemyInPlay.GetComponent<EnemyLifecycle>().OnActive(SpawnPoints[nextSpawnPoint].position);
				// The index advances only on a successful spawn; with 3 points the order is
				// 0,1,2,0.
				incSpawnPointIndex();
				newestEnemyInPlay = null;
			}
		}
	}
}
