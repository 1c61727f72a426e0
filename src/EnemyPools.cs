/*
 * Owns the enemy pool. On Start it wires the active and inactive pool managers, then instantiates
 * enemiesToPool enemies one per frame and parks them all inactive. ActivateEnemy takes the first
 * inactive enemy, lets EnemyWeightandFeatureDoer configure it and moves it to the active list;
 * DeactivateEnemy reverses this, and both refresh the on-screen count of active enemies. Other
 * scripts reach it through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MEC;

public class EnemyPools : MonoBehaviour
{
	private static EnemyPools EP = null;
	public static EnemyPools instance { get { return EP; } }

	private EnemyWeightandFeatureDoer EWFD;

	public ActiveEnemyPoolManager AEPM;
	private InactiveEnemyPoolManager IEPM;
	
	[SerializeField] private GameObject playerGameObject;
	[SerializeField] private GameObject enemyPrefab;
	[SerializeField] private int enemiesToPool;
	[SerializeField] private int enemySubGroups;
	[SerializeField] private UnityEngine.UI.Text t;
	
	void Awake()
	{
		EP = this;
	}
	
	void Start()
	{
		EWFD = this.GetComponent<EnemyWeightandFeatureDoer>();
		
		AEPM = this.GetComponent<ActiveEnemyPoolManager>();
		AEPM.SetInitialValues (this);
		IEPM = this.GetComponent<InactiveEnemyPoolManager>();
		IEPM.SetInitialValues (this);

		Timing.RunCoroutine (EnemyInstantiationLoop ());
	}
	
	IEnumerator<float> EnemyInstantiationLoop()
	{
		// Subgroups cycle round-robin; with 3 subgroups and 7 enemies they are 0,1,2,0,1,2,0.
		int enemySubGroupCounter = 0;
		for (int i = 0; i < enemiesToPool; i++)
		{
			CreateNewEnemyInInactivePool(("Enemy #" + i), enemySubGroupCounter);
			enemySubGroupCounter++;
			if(enemySubGroupCounter>=enemySubGroups)
				enemySubGroupCounter = 0;
			// One enemy is created per frame, so calls to ActivateEnemy return null until the
			// first enemy exists.
			yield return Timing.WaitForOneFrame;
		}
	}
	
	void CreateNewEnemyInInactivePool(string newEnemyName, int SubGroup)
	{
		GameObject obj = Instantiate (enemyPrefab);
		obj.GetComponent<EnemyLifecycle>().OnInstantiation (newEnemyName, SubGroup, playerGameObject);
		AddTo_INACTIVE_Pool (obj);
	}

	void AddTo_ACTIVE_Pool(GameObject enemyToAdd, Vector3 WarpToPosition)
	{
		if (enemyToAdd != null)
		{
			enemyToAdd.SetActive (true);
			// Nothing is placed here; the caller positions the enemy through
			// EnemyLifecycle.OnActive.
			AEPM.ActivePool_ADD (enemyToAdd, WarpToPosition);
		}
	}
	
	void AddTo_INACTIVE_Pool(GameObject enemyToAdd)
	{
		enemyToAdd.SetActive (false);
		IEPM.InactivePool_ADD (enemyToAdd);
	}
	
	GameObject GetFrom_INACTIVE_Pool()
	{
		// An empty pool yields null, and every caller has to check for it.
		if (IEPM.InactivePoolCount () == 0)
			return null;
		//return null if empty

		GameObject obj = IEPM.InactivePool_GET(0);
		
		IEPM.InactivePool_REMOVE(0);
		return obj;
	}
	
	public GameObject ActivateEnemy(Vector3 WarpToPosition)
	{
		GameObject enemyToActivate = GetFrom_INACTIVE_Pool ();

		if (enemyToActivate != null)
		{
			// The enemy is configured with the active count before it joins the list, plus the
			// total pool size.
			EWFD.ConfigureNewlySpawnedEnemy(enemyToActivate.GetComponent<EnemyLifecycle>(), AEPM.ActivePoolCount(), enemiesToPool); 
			AddTo_ACTIVE_Pool (enemyToActivate, WarpToPosition);
			UpdateEnemyCountTextLabel();
		}

		return enemyToActivate;
	}

	public void DeactivateEnemy(GameObject e)
	{
		AEPM.ActivePool_REMOVE (e);
		AddTo_INACTIVE_Pool (e);
		e.SetActive (false);
		UpdateEnemyCountTextLabel ();
	}

	void UpdateEnemyCountTextLabel()
	{
		t.text = AEPM.ActivePoolCount().ToString();
	}

	public void DeactivateAllEnemies()
	{
		// Each pass removes index 0 from the active list, so the count drops by one until it
		// reaches 0; the Remove inside DeactivateEnemy then finds nothing to remove.
		while(AEPM.ActivePoolCount() > 0)
		{
			DeactivateEnemy(AEPM.ActivePool_REMOVEAT(0));
		}
	}
}
