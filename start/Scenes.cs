/*
 * The host's part of the game: builds each scene's objects in code, with their fields set as a
 * scene file sets them, art as blank placeholders. Objects are built inactive and woken together
 * once all are set, as a loaded scene wakes. The start and the tests both run the scenes from here.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Each name is both the object's name and the PlaySceneManager field it is set into, and
	/// Program.Texts prints the shown texts in this order.
	/// </summary>
	public static readonly string[] TextNames = { "SeedTextDisplay", "EnemyCountTextDisplay", "LootCountTextDisplay", "WaitForStartTextDisplay", "DeathSeedTextDisplay", "DeathLootTextDisplay", "WaitForReturnTextDisplay" };
	/// <summary>
	/// Index i here picks the i-th entry of the speed, HP and prep-time arrays in Play.
	/// </summary>
	public static readonly string[] EnemyTypes = { "Purple", "Blue", "Yellow", "Red" };
	/// <summary>The active scene's objects by name.</summary>
	public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	/// <summary>A new run that opens with the named scene: "Splash", "Play" or "Highlight".</summary>
	public static void Start(string scene)
	{
		// The builder is set before loading because LoadScene calls it. Host also calls it from
		// Frame when a pending asynchronous load activates.
		Host.sceneBuilder = Build;
		Host.Reset();
		Host.LoadScene(scene);
	}

	static void Build(string scene)
	{
		// Cleared so that names resolve only to the new scene's objects.
		objects.Clear();
		if (scene == "Splash")
			Splash();
		else if (scene == "Play")
			Play();
		else
		{
			// Any scene name other than Splash and Play builds the highlight scene.
			New("Main Camera").AddComponent<Camera>();
			New("Highlighter").AddComponent<HighlightNearestFace>();
		}
		// Objects are activated only after every field is set, so each Awake sees the finished
		// scene.
		foreach (var go in objects.Values)
			go.SetActive(true);
	}

	static void Splash()
	{
		var panel = New("Panel").AddComponent<Image>();
		panel.color = new Color(0f, 0f, 0f, 1f);
		var loader = New("Splash Loader").AddComponent<splashSceneLoader>();
		// Set finds fields by name at run time. A misspelt name gives a null field and a
		// NullReferenceException.
		Set(loader, "blackPanel", panel);
		Set(loader, "FadeInSpeed", 0.5f);
		Set(loader, "FadeOutSpeed", 0.5f);
		Set(loader, "SecondsToShowBELLERIX", 2f);
		Set(loader, "SceneToLoad", "Play");
		Set(loader, "allowSkipRequest", true);
	}

	static void Play()
	{
		var cam = New("Main Camera").AddComponent<Camera>();
		cam.transform.position = new Vector3(0f, 30f, -20f);
		cam.transform.LookAt(Vector3.zero, Vector3.up);
		var player = New("Player");

		var manager = New("Play Scene Manager").AddComponent<PlaySceneManager>();
		foreach (string name in TextNames)
		{
			var text = New(name).AddComponent<TextMesh>();
			// Each text shows its name without the suffix, e.g. "Seed", and starts hidden at alpha
			// 0.
			text.text = name.Replace("TextDisplay", "");
			text.color = new Color(1f, 1f, 1f, 0f);
			Set(manager, name, text);
		}
		var fader = New("Fader");
		fader.AddComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
		fader.AddComponent<SceneFader>();

		var enemies = New("Enemies");
		var pools = enemies.AddComponent<EnemyPools>();
		enemies.AddComponent<ActiveEnemyPoolManager>();
		enemies.AddComponent<InactiveEnemyPoolManager>();
		var weights = enemies.AddComponent<EnemyWeightandFeatureDoer>();
		enemies.AddComponent<DifficultyRamp>();
		Set(pools, "playerGameObject", player);
		Set(pools, "enemyPrefab", EnemyPrefab());
		Set(pools, "enemiesToPool", 20);
		Set(pools, "enemySubGroups", 4);
		// The pools' Text field gets a new object named "Enemy Count", which Program reads as the
		// enemy count label.
		Set(pools, "t", New("Enemy Count").AddComponent<Text>());
		// Values are per type by index. Purple moves at 4 with 10 HP and 1 s of prep; Red moves at
		// 7 with 25 HP and 0.4 s of prep.
		float[] speeds = { 4f, 5f, 6f, 7f }, prepSeconds = { 1f, 0.8f, 0.6f, 0.4f };
		int[] hp = { 10, 15, 20, 25 };
		for (int i = 0; i < EnemyTypes.Length; i++)
		{
			string type = EnemyTypes[i];
			// Field names are the type plus a suffix, e.g. "BlueMoveSpeed". Program strips
			// "General" from the General sprite's name to print the type.
			Set(weights, type + "General", new Sprite { name = type + "General" });
			Set(weights, type + "Prep", new Sprite { name = type + "Prep" });
			Set(weights, type + "MoveSpeed", speeds[i]);
			Set(weights, type + "HP", hp[i]);
			Set(weights, type + "PrepSeconds", prepSeconds[i]);
		}

		var spawners = New("Enemy Spawners").AddComponent<EnemySpawners>();
		spawners.enemySpawnPeriodSeconds = 2f;
		var points = new List<Transform>();
		// Four spawn points sit 15 units out along +x, +z, -x and -z, named Spawn Point 0 to 3 by
		// the list's count.
		foreach (var at in new[] { new Vector3(15f, 0f, 0f), new Vector3(0f, 0f, 15f), new Vector3(-15f, 0f, 0f), new Vector3(0f, 0f, -15f) })
		{
			var point = New("Spawn Point " + points.Count).transform;
			point.position = at;
			points.Add(point);
		}
		Set(spawners, "SpawnPoints", points);

		var audio = New("Enemy Audio");
		var controller = audio.AddComponent<EnemyAudioSourceController>();
		// The AudioSource shares the object, so Program reads the played clips from "Enemy Audio".
		Set(controller, "AS", audio.AddComponent<AudioSource>());
		Set(controller, "ImpactClip", new AudioClip { name = "Impact" });
		Set(controller, "DeathClip", new AudioClip { name = "Death" });
		New("Loot").AddComponent<Loot>();
		New("Input").AddComponent<Input_Gameplay>();
	}

	/// <summary>Kept inactive and out of the scene's wake-up, as a prefab asset is.</summary>
	static GameObject EnemyPrefab()
	{
		// The prefab is made with new GameObject rather than New, so it is not in objects and
		// Build never activates it. It goes inactive before any component is added, so none of
		// them runs Awake.
		var enemy = new GameObject("Enemy");
		enemy.SetActive(false);
		enemy.AddComponent<NPCMovement>();
		enemy.AddComponent<UnityEngine.AI.NavMeshAgent>();
		enemy.AddComponent<SphereCollider>();
		enemy.AddComponent<MeshRenderer>().material = new Material { name = "Mini Marker" };
		Set(enemy.AddComponent<EnemyLifecycle>(), "AttackSprite", new Sprite { name = "Attack" });
		var sprite = new GameObject("Sprite");
		// The sprite is a child so that GetComponentInChildren finds its SpriteRenderer. Setting
		// parent keeps the world position, which is the origin here.
		sprite.transform.parent = enemy.transform;
		sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<BoxCollider>();
		sprite.AddComponent<billboard>();
		return enemy;
	}

	static GameObject New(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		// A repeated name replaces the earlier entry, and the earlier object stays built.
		objects[name] = go;
		return go;
	}

	/// <summary>Sets a field as the scene file does, private [SerializeField] ones included.</summary>
	public static void Set(object target, string field, object value)
	{
		Field(target, field).SetValue(target, value);
	}

	public static T Get<T>(object target, string field)
	{
		// Throws when the field's value is not a T.
		return (T)Field(target, field).GetValue(target);
	}

	static FieldInfo Field(object target, string field)
	{
		// Only fields of the runtime type and public fields of its base types are found. A private
		// field declared in a base class is not found, and a missing name gives null.
		return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}
}
