/*
 * Exercises the enemy system through the play scene: a pool that fills over frames and moves
 * enemies between active and inactive sets, spawners that place enemies at the numbered spawn
 * points on a period, a difficulty ramp that changes that period and the type weights over time,
 * and each enemy's chase, prep, attack, hurt and death steps. Most tests start the scene, drive
 * time with Host.Run or Host.Frame, then read state through the static helpers below. SpawnOne and
 * RunUntil are the shared set-up and waiting steps, and the time bounds in each test are the
 * timings the tests expect.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// These helpers read live state from the scene on every call; Label is the on-screen enemy
	/// count, which the tests expect to match Active.
	/// </summary>
	static GameObject Manager => Scenes.objects["Enemies"];
	static int Active => EnemyPools.instance.AEPM.ActivePoolCount();
	static int Inactive => Manager.GetComponent<InactiveEnemyPoolManager>().InactivePoolCount();
	static string Label => Scenes.objects["Enemy Count"].GetComponent<Text>().text;
	static Vector3 SpawnPoint(int i) => Scenes.objects["Spawn Point " + i].transform.position;
	/// <summary>
	/// Sprite and Alpha read the first SpriteRenderer among the enemy's children, where the tests
	/// look for its general, prep and attack sprites and its hurt transparency.
	/// </summary>
	static string Sprite(EnemyLifecycle e) => e.GetComponentInChildren<SpriteRenderer>().sprite.name;
	static float Alpha(EnemyLifecycle e) => e.GetComponentInChildren<SpriteRenderer>().color.a;
	static NavMeshAgent Agent(EnemyLifecycle e) => e.GetComponent<NavMeshAgent>();

	/// <summary>The play scene after StartGame and newDifficultyRamp, one purple enemy spawned at the first point, no more to come.</summary>
	static EnemyLifecycle SpawnOne()
	{
		SceneTests.StartPlay();
		PlaySceneManager.instance.StartGame();
		DifficultyRamp.instance.newDifficultyRamp();
		// This is set after newDifficultyRamp, which itself resets the period to 2, so this value
		// is the one in force.
		EnemySpawners.instance.enemySpawnPeriodSeconds = 100f;
		// The tests expect the first spawn within 1.6 seconds, at Spawn Point 0, as active pool
		// entry 0.
		Host.Run(1.6f);
		return EnemyPools.instance.AEPM.ActivePool_GET(0).GetComponent<EnemyLifecycle>();
	}

	static void RunUntil(Func<bool> done, float seconds)
	{
		// The condition is checked before each frame, so the helper returns without stepping when
		// it already holds. Otherwise it steps single frames and fails with "timed out" once
		// Time.time reaches the end.
		for (float end = Time.time + seconds; !done(); Host.Frame())
			Assert.True(Time.time < end, "timed out");
	}

	[Fact]
	public void PoolMakesOneEnemyAFrameAndMovesThemBetweenPools()
	{
		// Starting without the half-second run shows the fill rate: the inactive pool gains one
		// enemy a frame until it holds 20.
		Scenes.Start("Play");
		Host.Frame();
		Assert.Equal(1, Inactive);
		Host.Frame();
		Assert.Equal(2, Inactive);
		Host.Run(0.5f);
		Assert.Equal(20, Inactive);

		var pools = EnemyPools.instance;
		// ActivateEnemy takes one from the inactive pool, and the enemy comes out configured, with
		// a general sprite already set.
		GameObject first = pools.ActivateEnemy(Vector3.zero);
		GameObject second = pools.ActivateEnemy(Vector3.zero);
		Assert.True(first.activeSelf);
		Assert.NotNull(first.GetComponent<EnemyLifecycle>().GeneralSprite);
		// Each move between pools keeps Active plus Inactive at 20 and sets the count label to
		// Active as text.
		Assert.Equal((2, 18, "2"), (Active, Inactive, Label));
		pools.DeactivateEnemy(first);
		Assert.False(first.activeSelf);
		Assert.Equal((1, 19, "1"), (Active, Inactive, Label));
		pools.DeactivateAllEnemies();
		Assert.Equal((0, 20, "0"), (Active, Inactive, Label));

		// With all 20 back, twenty activations empty the inactive pool, and the twenty-first
		// returns null instead of growing it.
		for (int i = 0; i < 20; i++)
			Assert.NotNull(pools.ActivateEnemy(Vector3.zero));
		Assert.Null(pools.ActivateEnemy(Vector3.zero));
	}

	[Fact]
	public void SpawnersSpawnEachPeriodAtThePointsInTurnOnlyWhileGameOn()
	{
		// Nothing spawns in the two seconds after the scene starts, because spawning waits for
		// StartGame.
		SceneTests.StartPlay();
		Host.Run(2f);
		Assert.Equal(0, Active);
		// The period is set before StartGame, so the first spawn already uses half a second. The
		// 0.52 bound below leaves a little slack over one period per spawn.
		EnemySpawners.instance.enemySpawnPeriodSeconds = 0.5f;
		PlaySceneManager.instance.StartGame();
		for (int i = 0; i < 5; i++)
		{
			RunUntil(() => Active == i + 1, 0.52f);
			// Points are taken in turn and wrap after four: the fifth spawn, i = 4, lands back on
			// Spawn Point 0.
			Assert.Equal(SpawnPoint(i % 4), EnemyPools.instance.AEPM.ActivePool_GET(i).transform.position);
		}
		// 0.4 seconds is under one period, so no sixth enemy appears yet.
		Host.Run(0.4f);
		Assert.Equal(5, Active);
	}

	[Fact]
	public void DifficultyRampResetsThenFollowsItsSchedule()
	{
		SceneTests.StartPlay();
		var weights = Manager.GetComponent<EnemyWeightandFeatureDoer>();
		EnemySpawners.instance.enemySpawnPeriodSeconds = 5f;
		// newDifficultyRamp resets the period to 2 and the weights to all purple, whatever they
		// were. The asserts then sample the schedule at 9.9, 10.2, 80.2, 90.2 and 140.2 seconds.
		DifficultyRamp.instance.newDifficultyRamp();
		Assert.Equal(2f, EnemySpawners.instance.enemySpawnPeriodSeconds);
		Assert.Equal((1f, 0f, 0f, 0f), (weights.PurpleWeight, weights.BlueWeight, weights.YellowWeight, weights.RedWeight));
		Host.Run(9.9f);
		Assert.Equal(2f, EnemySpawners.instance.enemySpawnPeriodSeconds);
		Host.Run(0.3f);
		Assert.Equal(1f, EnemySpawners.instance.enemySpawnPeriodSeconds);
		Host.Run(70f);
		// The int argument is a decimal precision, so 80.2 seconds in, the weights only have to
		// match to one decimal place.
		Assert.Equal(0.2f, weights.PurpleWeight, 1);
		Assert.Equal(1f, weights.BlueWeight, 1);
		Assert.Equal(0.3f, weights.YellowWeight, 1);
		Host.Run(10f);
		Assert.Equal(0f, weights.PurpleWeight);
		Host.Run(50f);
		Assert.Equal(0.1f, EnemySpawners.instance.enemySpawnPeriodSeconds);
	}

	[Fact]
	public void KillDifficultyRampsStopsIt()
	{
		SceneTests.StartPlay();
		DifficultyRamp.instance.newDifficultyRamp();
		Host.Run(5f);
		// The ramp is stopped at 5 seconds, before the 10-second step, so 40 more seconds leave
		// the period and purple weight at their reset values.
		DifficultyRamp.instance.KillDifficultyRamps();
		Host.Run(40f);
		Assert.Equal(2f, EnemySpawners.instance.enemySpawnPeriodSeconds);
		Assert.Equal(1f, Manager.GetComponent<EnemyWeightandFeatureDoer>().PurpleWeight);
	}

	[Theory]
	[InlineData(40, 1f, 0f, 0f, 0f, "Purple", 4f, 10, 1f)]
	[InlineData(41, 1f, 0f, 0f, 0f, "Red", 7f, 25, 0.4f)]
	[InlineData(0, 0f, 1f, 0f, 0f, "Blue", 5f, 15, 0.8f)]
	[InlineData(0, 0f, 0f, 1f, 0f, "Yellow", 6f, 20, 0.6f)]
	[InlineData(0, 0f, 0f, 0f, 0f, "Red", 7f, 25, 0.4f)]
	public void EnemyTypeIsRedWhenCrowdedElseRolledByWeight(int active, float purple, float blue, float yellow, float red, string type, float speed, int hp, float prep)
	{
		SceneTests.StartPlay();
		var weights = Manager.GetComponent<EnemyWeightandFeatureDoer>();
		(weights.PurpleWeight, weights.BlueWeight, weights.YellowWeight, weights.RedWeight) = (purple, blue, yellow, red);
		var e = EnemyPools.instance.ActivateEnemy(Vector3.zero).GetComponent<EnemyLifecycle>();
		// The first two rows differ only in the active count passed with a pool size of 50. 40 is
		// exactly four fifths and is rolled by weight, giving purple, while 41 forces red despite
		// a purple weight of 1. With every weight at zero the roll also gives red. Each type
		// brings its own speed, HP (set as both HP and startingHP) and prep seconds.
		weights.ConfigureNewlySpawnedEnemy(e, active, 50);
		Assert.Equal((type + "General", type + "Prep"), (e.GeneralSprite.name, e.PrepSprite.name));
		Assert.Equal((speed, hp, hp, prep), (e.regularMoveSpeed, e.HP, e.startingHP, e.prepSeconds));
	}

	[Fact]
	public void ThePoolRollsRedOnceMoreThanFourFifthsOfItAreActive()
	{
		SceneTests.StartPlay();
		// Sixteen of twenty are active when the seventeenth is configured: exactly four fifths, so
		// it is rolled by weight, and the test expects yellow. The eighteenth comes with seventeen
		// active and is red.
		for (int i = 0; i < 16; i++)
			EnemyPools.instance.ActivateEnemy(Vector3.zero);
		Assert.Equal("YellowGeneral", EnemyPools.instance.ActivateEnemy(Vector3.zero).GetComponent<EnemyLifecycle>().GeneralSprite.name);
		Assert.Equal("RedGeneral", EnemyPools.instance.ActivateEnemy(Vector3.zero).GetComponent<EnemyLifecycle>().GeneralSprite.name);
	}

	[Fact]
	public void EnemyChasesEngagesPrepsAndAttacksWhichEndsTheGame()
	{
		var e = SpawnOne();
		float start = Vector3.Distance(e.transform.position, Vector3.zero);
		// Purple moves at 4 units a second, so one second of chasing must close more than 3 units
		// of the distance to the origin.
		Host.Run(1f);
		Assert.True(Vector3.Distance(e.transform.position, Vector3.zero) < start - 3f);
		// Priority is 99 while the enemy chases from afar and drops to 98 within 10 units. By 3
		// units it preps at agent speed 1, then attacks at speed 0.
		Assert.Equal(99, Agent(e).avoidancePriority);
		RunUntil(() => Vector3.Distance(e.transform.position, Vector3.zero) <= 10f, 1f);
		Host.Run(0.2f);
		Assert.Equal(98, Agent(e).avoidancePriority);
		RunUntil(() => Sprite(e) == "PurplePrep", 3f);
		Assert.True(Vector3.Distance(e.transform.position, Vector3.zero) <= 3f);
		Assert.Equal(1f, Agent(e).speed);
		RunUntil(() => Sprite(e) == "Attack", 1.2f);
		Assert.Equal(0f, Agent(e).speed);
		// The attack ends the game: the fader passes half-black first, and GameOn turns false
		// within two more seconds.
		RunUntil(() => SceneTests.FaderAlpha > 0.5f, 1f);
		RunUntil(() => !PlaySceneManager.instance.GameOn, 2f);
	}

	[Fact]
	public void LeavingAttackRangeDuringPrepGoesBackToGeneral()
	{
		var e = SpawnOne();
		RunUntil(() => Sprite(e) == "PurplePrep", 6f);
		// Moving the player 6 units off during prep sends the enemy back to general at purple
		// speed 4, and the game keeps running.
		Scenes.objects["Player"].transform.position = e.transform.position + new Vector3(6f, 0f, 0f);
		Host.Run(0.2f);
		Assert.Equal("PurpleGeneral", Sprite(e));
		Assert.Equal(4f, Agent(e).speed);
		Assert.True(PlaySceneManager.instance.GameOn);

		Scenes.objects["Player"].transform.position = e.transform.position;
		// Back on the player, the enemy does not prep again within 1.6 seconds but does within the
		// next 0.5, so a new prep waits somewhere between those times.
		Host.Run(1.6f);
		Assert.Equal("PurpleGeneral", Sprite(e));
		RunUntil(() => Sprite(e) == "PurplePrep", 0.5f);
	}

	[Fact]
	public void AHurtOrDyingEnemyStaysSoWhenThePlayerComesNear()
	{
		var e = SpawnOne();
		var player = Scenes.objects["Player"].transform;
		// A hit of 4 leaves the enemy hurt, at half alpha and agent speed 0, and a player 5 units
		// away does not change that.
		e.OnHit(4);
		player.position = e.transform.position + new Vector3(5f, 0f, 0f);
		Host.Run(0.2f);
		Assert.Equal((0.5f, 0f), (Alpha(e), Agent(e).speed));

		// After a second with the player far away the enemy has recovered. The hit of 100 then
		// leaves it dying at a quarter alpha: even with the player on top of it for 3 seconds it
		// keeps the general sprite and does not end the game.
		player.position = e.transform.position + new Vector3(20f, 0f, 0f);
		Host.Run(1f);
		e.OnHit(100);
		player.position = e.transform.position;
		Host.Run(3f);
		Assert.Equal((0.25f, "PurpleGeneral"), (Alpha(e), Sprite(e)));
		Assert.True(PlaySceneManager.instance.GameOn);
	}

	[Fact]
	public void HitHurtsThenAFatalHitKillsAndReturnsTheEnemyToThePool()
	{
		var e = SpawnOne();
		// This second enemy at Spawn Point 2 shows that the death fade changes only the dying
		// enemy's material, since MeshRenderer.material gives each renderer its own copy on first
		// read.
		var other = EnemyPools.instance.ActivateEnemy(Vector3.zero).GetComponent<EnemyLifecycle>();
		other.OnActive(SpawnPoint(2));
		var sound = Scenes.objects["Enemy Audio"].GetComponent<AudioSource>();
		e.OnHit(4);
		Assert.Equal(6, e.HP);
		Assert.Equal((0.5f, 0f), (Alpha(e), Agent(e).speed));
		// played[^1] is the latest Play, recorded with the position of the audio source, which
		// should be the hit enemy's position.
		Assert.Equal(("Impact", e.transform.position), (sound.played[^1].clip.name, sound.played[^1].position));
		// A hit while the enemy is still hurt does no damage, so HP stays 6.
		e.OnHit(4);
		Assert.Equal(6, e.HP);
		// By 1.1 seconds the hurt state has ended: full alpha and purple speed 4 again.
		Host.Run(1.1f);
		Assert.Equal((1f, 4f), (Alpha(e), Agent(e).speed));

		// 6 damage takes HP from 6 to 0, which kills: the colliders and agent are switched off and
		// the death clip plays.
		e.OnHit(6);
		Assert.Equal(0.25f, Alpha(e));
		Assert.False(e.GetComponentInChildren<BoxCollider>().enabled || e.GetComponent<SphereCollider>().enabled || Agent(e).enabled);
		Assert.Equal(("Death", e.transform.position), (sound.played[^1].clip.name, sound.played[^1].position));
		Assert.Equal(0f, e.GetComponent<MeshRenderer>().material.color.a);
		Assert.Equal(1f, other.GetComponent<MeshRenderer>().material.color.a);
		// The body stays active for 5 seconds, still active at 4.9 and gone by 5.1, which leaves
		// the other enemy as the only active one.
		Host.Run(4.9f);
		Assert.True(e.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.False(e.gameObject.activeSelf);
		Assert.Equal((1, 19, "1"), (Active, Inactive, Label));
	}

	[Fact]
	public void DeactivatingADyingEnemyEndsItsDyingLoop()
	{
		var e = SpawnOne();
		e.OnHit(100);
		// Returning the dying enemy to the pool early must not make its dying step return it a
		// second time. After 6 seconds the counts stay 0, 20 and "0".
		EnemyPools.instance.DeactivateAllEnemies();
		Host.Run(6f);
		Assert.Equal((0, 20, "0"), (Active, Inactive, Label));
	}

	[Fact]
	public void EnemyAudioMovesTheSourceAndPlaysTheRightClip()
	{
		SceneTests.StartPlay();
		var sound = Scenes.objects["Enemy Audio"].GetComponent<AudioSource>();
		// Each play moves the shared source to the point first, so the recorded positions follow
		// the calls in order: death, then impact.
		EnemyAudioSourceController.instance.PlayDeathImpactAt(new Vector3(1f, 2f, 3f));
		Assert.Equal(new Vector3(1f, 2f, 3f), sound.transform.position);
		EnemyAudioSourceController.instance.PlayImpactAt(new Vector3(4f, 5f, 6f));
		Assert.Equal(new[] { ("Death", new Vector3(1f, 2f, 3f)), ("Impact", new Vector3(4f, 5f, 6f)) }, sound.played.ConvertAll(p => (p.clip.name, p.position)));
	}
}
