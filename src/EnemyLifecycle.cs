/*
 * Runs one pooled enemy as a state machine keyed by strings ("General", "Disengaged", "Prep",
 * "Attack", "Hurt", "Dying"), and the active pool loop drives it by calling EnemyUpdate each
 * frame. Distance to the target object sets two range flags, and crossing a range boundary
 * triggers the state changes; timed states run as MEC coroutines tagged with assignedName plus a
 * suffix, so each enemy's coroutines can be killed without touching the others. OnInstantiation
 * has to run before OnActive because it caches the colliders and renderers. Reaching Attack ends
 * the game, and a finished Dying state hands the object back to EnemyPools.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MEC;

public class EnemyLifecycle : MonoBehaviour
{
	public NPCMovement NPCM;
	public EnemyPools EP;
	public GameObject targetObject;
	public Sprite GeneralSprite;
	public Sprite PrepSprite;
	[SerializeField] private Sprite AttackSprite;
	public int HP;
	public int startingHP = 10;

	/// <summary>
	/// Each entry into General sets this to false, and StartPrepCoolDownTimer sets it back to true
	/// after disallowPrepSeconds, so with the default of 2 the earliest Prep comes 2 s after
	/// General begins.
	/// </summary>
	bool PrepAllowed;
	

	/// <summary>
	/// A distance exactly equal to a limit counts as inside it, because every check uses &lt;=.
	/// </summary>
	[SerializeField] private float engagedDistance = 10f;
	[SerializeField] private float attackDistance = 3f;
	
	[SerializeField] private float disallowPrepSeconds = 2f;
	[SerializeField] private float hurtSeconds = 1f;
	public float prepSeconds = 1f;
	[SerializeField] private float attackSeconds = 1f;
	[SerializeField] private float dyingSeconds = 5f;
	
	[SerializeField] private float prepMoveSpeed = 1f;
	public float regularMoveSpeed = 4f;

	bool withinAttackDistance;
	bool withinEngagedDistance;

	/// <summary>
	/// This is null until OnActive calls StartGeneralLoop, and the code compares it by string, so a
	/// misspelt state never matches.
	/// </summary>
	string engagedState;

	Color col;
	Color col_StartVal;

	/// <summary>
	/// This is the prefix for every coroutine tag; EnemyPools gives each enemy a different "Enemy
	/// #i" name, so the tags don't collide.
	/// </summary>
	string assignedName;
	int SubGroupNumber;

	SpriteRenderer SR;
	BoxCollider BoxCol;
	SphereCollider SphereCol;

	MeshRenderer MR;
	
	void Awake()
	{
		NPCM = this.GetComponent<NPCMovement>();
		// NPCMovement needs this back reference and caches its NavMeshAgent here, before OnActive
		// enables and warps the agent.
		NPCM.SetEnemyLifecycle(this);
		NPCM.GetNavMeshAgent();
		
		EP = EnemyPools.instance;
	}
	
	public void OnInstantiation(string newName, int newGroup, GameObject newTargetObject)
	{
		assignedName = newName;
		SubGroupNumber = newGroup;
		
		targetObject = newTargetObject;
		BoxCol = this.GetComponentInChildren<BoxCollider> ();
		SphereCol = this.GetComponent<SphereCollider> ();

		SR = this.GetComponentInChildren<SpriteRenderer> ();

		col_StartVal = this.GetComponentInChildren<SpriteRenderer> ().color;

		MR = this.GetComponent<MeshRenderer> ();
	}
	
	public void OnActive(Vector3 warpPosition)
	{
		// A pooled object keeps its HP from its last life, so HP is reset on every activation.
		HP = startingHP;
		BoxCol.enabled = true;
		// This re-enables the agent that the Dying state disabled, before the warp below moves it.
		NPCM.SetNavMeshAgent_Enabled();
		SphereCol.enabled = true;

		setMiniMarkerAlpha (1f);
		NPCM.NavMeshAgent_Warp (warpPosition);
		StartGeneralLoop ();
	}

	public void OnInactive()
	{
		// Killing by tag stops any timed state that is still pending, so a reused object never
		// resumes its old state; OnActive sets engagedState again.
		Timing.KillCoroutines (enemyNameTag("HurtLoop"));
		Timing.KillCoroutines(enemyNameTag("DyingLoop"));
		Timing.KillCoroutines(enemyNameTag("PrepLoop"));
		Timing.KillCoroutines(enemyNameTag("AttackLoop"));
		Timing.KillCoroutines(enemyNameTag("PrepCoolDownTimer"));
	}

	public void EnemyUpdate()
	{
		// The range flags are updated first, so the checks below see this frame's distance.
		UpdatePlayerRange (DistanceToPlayer());


		// Only General polls here; the other states leave through their own coroutines or through
		// OnEnterEngagedDistance.
		if (engagedState == "General")
		{
			General_CheckForDisengaged();
			General_TryToPrep();
		}
		
		// The destination is set every frame in every state, even while speed is 0.
		NPCM.SetNavMeshAgent_Destination (targetObject.transform.position);
	}
	
	public void OnHit(int hitDamage)
	{
		// Hits during Hurt are ignored for hurtSeconds. Example: with startingHP 10 and hits of 4,
		// the accepted hits leave HP at 6, then 2, then -2, and the last one starts Dying.
		if(engagedState != "Hurt")
		{
			HP -= hitDamage;

			if(HP <= 0)
				Timing.RunCoroutine(StartDyingLoop(), enemyNameTag("DyingLoop"));
			else
				Timing.RunCoroutine(StartHurtLoop(), enemyNameTag("HurtLoop"));
		}
	}

	private void setMiniMarkerAlpha(float alpha)
	{
		// Reading material gives this renderer its own material instance, so the alpha change
		// affects only this enemy's marker.
		Color tempColor = MR.material.color;
		tempColor = new Color (tempColor.r, tempColor.g, tempColor.b, alpha);
		MR.material.color = tempColor;
	}

	private float DistanceToPlayer()
	{
		return Vector3.Distance (this.transform.position, targetObject.transform.position);
	}

	IEnumerator<float> StartPrepCoolDownTimer()
	{
		yield return Timing.WaitForSeconds (disallowPrepSeconds);
		PrepAllowed = true;
	}

	private void SetSpriteRendererAlpha(float alpha)
	{
		Color tempColor = this.GetComponentInChildren<SpriteRenderer> ().color;
		tempColor = new Color (tempColor.r, tempColor.g, tempColor.b, alpha);
		this.GetComponentInChildren<SpriteRenderer> ().color = tempColor;
	}

	string enemyNameTag(string addition)
	{
		// For example, "Enemy #3" with "PrepLoop" becomes "Enemy #3PrepLoop".
		return assignedName + addition;
	}

	void UpdatePlayerRange(float distanceToPlayer)
	{

		// The handlers fire only when a flag changes. At distance 9.5 with the flag false, the
		// enemy enters the engaged range; at 9.8 on the next frame nothing fires.
		if (distanceToPlayer > engagedDistance)
		{
			if (withinEngagedDistance == true)
				OnExitEngagedDistance ();
		} else if (distanceToPlayer <= engagedDistance && withinEngagedDistance == false)
		{
			OnEnterEngagedDistance();
		}

		if (distanceToPlayer > attackDistance)
		{
			if (withinAttackDistance == true)
				OnExitAttackDistance ();
		} else if (distanceToPlayer <= attackDistance && withinAttackDistance == false)
		{
			OnEnterAttackDistance();
		}
	}

	void OnEnterAttackDistance()
	{
		withinAttackDistance = true;
	}

	/// <summary>
	/// This measures the distance now instead of reading the cached flags, which only EnemyUpdate
	/// refreshes.
	/// </summary>
	bool withinEngageDistanceCalc()
	{
		if (DistanceToPlayer() <= engagedDistance)
			return true;
		return false;
	}

	bool withinAttackDistanceCalc()
	{
		if (DistanceToPlayer() <= attackDistance)
			return true;
		return false;
	}

	void OnExitAttackDistance()
	{
		withinAttackDistance = false;
		// Leaving attack range during Prep cancels it, and going back to General restarts the prep
		// cooldown.
		if (engagedState == "Prep")
		{
			Timing.KillCoroutines(enemyNameTag("PrepLoop"));

			StartGeneralLoop ();
		}
	}

	void OnEnterEngagedDistance()
	{
		withinEngagedDistance = true;
		// In Unity a lower avoidance priority number counts as more important, so engaged enemies
		// (98) are given way to by disengaged ones (99).
		NPCM.NavMeshAgent_OnEnterEngageDistance();

		// Only Disengaged resumes General here; the timed states decide for themselves when their
		// wait ends.
		if (engagedState == "Disengaged")
			StartGeneralLoop ();
	}

	void OnExitEngagedDistance()
	{
		// The state stays the same here; General notices the exit on the next update through
		// General_CheckForDisengaged.
		withinEngagedDistance = false;
	}

	void StartGeneralLoop()
	{
		engagedState = "General";
		PrepAllowed = false;
		// Any running cooldown is killed before a new one starts, so an earlier timer can't set
		// PrepAllowed early.
		Timing.KillCoroutines (enemyNameTag ("PrepCoolDownTimer"));
		Timing.RunCoroutine (StartPrepCoolDownTimer (), enemyNameTag ("PrepCoolDownTimer"));

		NPCM.SetNavMeshAgent_Speed (regularMoveSpeed);
		SR.sprite = GeneralSprite;

		SetSpriteRendererAlpha (1.0f);

	}

	void General_CheckForDisengaged()
	{
		if(!withinEngagedDistance)
			StartDisengagedLoop();
	}

	void General_TryToPrep()
	{
		if (withinAttackDistanceCalc () == true && PrepAllowed == true)
		{
			Timing.RunCoroutine (StartPrepLoop (), enemyNameTag ("PrepLoop"));
		}
	}
	
	private IEnumerator<float> StartHurtLoop()
	{
		// Prep and Attack are killed so their pending waits can't override Hurt; the prep cooldown
		// timer keeps running.
		engagedState = "Hurt";
		Timing.KillCoroutines (enemyNameTag("PrepLoop"));
		Timing.KillCoroutines (enemyNameTag("AttackLoop"));


		SetSpriteRendererAlpha (0.5f);
		NPCM.SetNavMeshAgent_Speed (0f);
		EnemyAudioSourceController.instance.PlayImpactAt (this.transform.position);
		SR.sprite = GeneralSprite;

		yield return Timing.WaitForSeconds(hurtSeconds);
		
		if (withinEngageDistanceCalc())
			StartGeneralLoop();
		else
			StartDisengagedLoop();
	}
	
	private IEnumerator<float> StartPrepLoop()
	{
		engagedState = "Prep";
		NPCM.SetNavMeshAgent_Speed (prepMoveSpeed);
		SR.sprite = PrepSprite;

		yield return Timing.WaitForSeconds(prepSeconds);
		
		
		// There are three outcomes: still within attack range goes to Attack, within engaged range
		// only goes to General, and otherwise the enemy goes to Disengaged.
		if (withinAttackDistanceCalc())
			Timing.RunCoroutine (StartAttackLoop (), enemyNameTag ("AttackLoop"));
		else if (!withinAttackDistanceCalc() && withinEngageDistanceCalc())
			StartGeneralLoop ();
		else
			StartDisengagedLoop ();
	}
	
	private IEnumerator<float> StartAttackLoop()
	{
		
		// The game ends the moment an enemy enters Attack, before the attack wait.
		PlaySceneManager.instance.EndGame ();
		engagedState = "Attack";
		NPCM.SetNavMeshAgent_Speed (0f);

		SR.sprite = AttackSprite;

		yield return Timing.WaitForSeconds(attackSeconds);
		
		if (withinEngageDistanceCalc())
			StartGeneralLoop();
		else 
			StartDisengagedLoop();
	}
	
	private IEnumerator<float> StartDyingLoop()
	{
		engagedState = "Dying";
		Timing.KillCoroutines (enemyNameTag ("PrepLoop"));
		Timing.KillCoroutines (enemyNameTag ("AttackLoop"));

		// With the default dyingSeconds of 5, the body stays for 5 s of game time before it is
		// pooled.
		float timeToDie = Time.time + dyingSeconds;
		NPCM.SetNavMeshAgent_Speed (0f);
		SetSpriteRendererAlpha (0.25f);

		EnemyAudioSourceController.instance.PlayDeathImpactAt (this.transform.position);


		// Turning off the colliders and the agent stops further hits and movement while the body
		// fades.
		BoxCol.enabled = false;
		NPCM.SetNavMeshAgent_Disabled();
		SphereCol.enabled = false;

		setMiniMarkerAlpha (0f);

		SR.sprite = GeneralSprite;

		while(Time.time < timeToDie)
		{
			yield return Timing.WaitForOneFrame;
		}

		// EnemyPools removes the object from the active list, calls OnInactive and deactivates it.
		EP.DeactivateEnemy (this.gameObject);
	}
	
	void StartDisengagedLoop()
	{
		engagedState = "Disengaged";
		// Disengaged moves at normal speed and takes the lower avoidance priority (99).
		NPCM.SetNavMeshAgent_Speed (regularMoveSpeed);
		NPCM.NavMeshAgent_OnExitEngageDistance();

		SR.sprite = GeneralSprite;

		SetSpriteRendererAlpha (1.0f);
	}
}
