/*
 * The start: does Unity's part for one scene. It builds the scene, runs the frame loop in simulated
 * time, makes the calls that the game's other parts would make, prints what a player would see, and
 * ends by itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ProBuilder2.Common;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	static string textsShown;

	public static int Main(string[] args)
	{
		// With no argument the scene is empty and falls through to the usage message. A splash run
		// without --skip-at and a value after it gets -1, so no key is ever pressed.
		string scene = args.Length > 0 ? args[0] : "";
		if (scene == "splash")
			Splash(args.Length > 2 && args[1] == "--skip-at" ? float.Parse(args[2], CultureInfo.InvariantCulture) : -1f);
		else if (scene == "play")
		{
			Scenes.Start("Play");
			Play();
		}
		else if (scene == "highlight")
			Highlight();
		else
		{
			Console.WriteLine("usage: start splash [--skip-at SECONDS] | play | highlight");
			return 2;
		}
		return 0;
	}

	static void Say(string what)
	{
		// Each line starts with the simulated time in a six-wide field to two places, e.g. "[
		// 1.50 s] a key is pressed".
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0,6:F2} s] {1}", Time.time, what));
	}

	static void Splash(float skipAt)
	{
		Scenes.Start("Splash");
		var panel = Scenes.objects["Panel"].GetComponent<Image>();
		// Runs frame by frame until the splash loader's scene load takes effect at the start of a
		// frame and changes the active scene.
		for (float nextPrint = 0f; Host.activeScene == "Splash";)
		{
			// The press happens once: skipAt is set to -1 right after, so this stays false from
			// then on.
			bool press = skipAt >= 0f && Time.time >= skipAt;
			if (press)
			{
				Say("a key is pressed");
				// The key is pressed before the frame and released after it, so it counts as
				// pressed in exactly that frame and comes up in the next.
				Host.Press("space");
				skipAt = -1f;
			}
			Host.Frame();
			if (press)
				Host.Release("space");
			// The active scene is checked again because this frame may have loaded Play, which
			// leaves the panel in a scene that no longer runs.
			if (Time.time >= nextPrint && Host.activeScene == "Splash")
			{
				Say("panel alpha " + panel.color.a.ToString("F2", CultureInfo.InvariantCulture));
				// Adding to nextPrint rather than to the time keeps prints on a 0.25 s grid, one
				// every 16 frames of 1/64 s: after the first frame, at 0.25, 0.50 and so on.
				nextPrint += 0.25f;
			}
		}
		Say("the Play scene is activated");
		Host.Run(1f);
		Texts();
	}

	static void Texts()
	{
		var shown = new List<string>();
		foreach (string name in Scenes.TextNames)
		{
			var text = Scenes.objects[name].GetComponent<TextMesh>();
			// A text counts as shown only while its alpha is above zero, and Scenes builds them
			// all at alpha 0.
			if (text.color.a > 0f)
				shown.Add(text.text);
		}
		string now = string.Join(" | ", shown);
		// Prints only on a change. The first call always prints, even with no text shown, because
		// textsShown starts null and joining nothing gives an empty string.
		if (now != textsShown)
			Say("texts shown: " + now);
		textsShown = now;
	}

	static void Play()
	{
		var fader = Scenes.objects["Fader"].GetComponent<Image>();
		var label = Scenes.objects["Enemy Count"].GetComponent<Text>();
		var sound = Scenes.objects["Enemy Audio"].GetComponent<AudioSource>();
		Host.Run(0.5f);
		Texts();
		Say("StartGame and newDifficultyRamp");
		PlaySceneManager.instance.StartGame();
		DifficultyRamp.instance.newDifficultyRamp();

		var active = new HashSet<GameObject>();
		var attacking = new HashSet<GameObject>();
		EnemyLifecycle target = null;
		string labelShown = null;
		// endAt caps the run at 60 simulated seconds. Once the game ends, it moves to one second
		// later.
		float period = 0f, alpha = 1f, nextHit = 0f, nextFaderPrint = 0f, endAt = 60f;
		int sounds = 0;
		bool ended = false;
		while (Time.time < endAt)
		{
			Host.Frame();
			Texts();
			if (label.text != labelShown)
				Say("enemy count label: " + (labelShown = label.text));
			// period starts at 0, so the first frame prints the configured period.
			if (EnemySpawners.instance.enemySpawnPeriodSeconds != period)
				Say("spawn period " + (period = EnemySpawners.instance.enemySpawnPeriodSeconds) + " s");
			// The fader alpha is printed only when it has changed, and at most every 0.25 s.
			if (Time.time >= nextFaderPrint && fader.color.a != alpha)
			{
				Say("fader alpha " + (alpha = fader.color.a).ToString("F2", CultureInfo.InvariantCulture));
				nextFaderPrint = Time.time + 0.25f;
			}
			// sounds counts the clips already printed, so each frame prints only the entries added
			// since.
			for (; sounds < sound.played.Count; sounds++)
				Say("sound " + sound.played[sounds].clip.name + " at " + sound.played[sounds].position);

			var pool = EnemyPools.instance.AEPM;
			var now = new HashSet<GameObject>();
			for (int i = 0; i < pool.ActivePoolCount(); i++)
			{
				GameObject e = pool.ActivePool_GET(i);
				now.Add(e);
				var lifecycle = e.GetComponent<EnemyLifecycle>();
				// active holds last frame's enemies. An enemy newly added to the set has just
				// spawned, and one missing from now has gone back.
				if (active.Add(e))
					Say(Name(e) + " spawns: " + lifecycle.GeneralSprite.name.Replace("General", "") + ", HP " + lifecycle.HP + ", at " + e.transform.position);
				// The sprite named "Attack" is the prefab's AttackSprite. attacking stops an enemy
				// from being reported twice.
				if (lifecycle.GetComponentInChildren<SpriteRenderer>().sprite.name == "Attack" && attacking.Add(e))
					Say(Name(e) + " reaches the player and attacks");
			}
			foreach (GameObject e in active)
				if (!now.Contains(e))
					Say(Name(e) + " is back in the inactive pool");
			active = now;

			// The first enemy seen stays the target for the rest of the run, because nothing sets
			// target back to null.
			if (target == null && active.Count > 0)
			{
				target = pool.ActivePool_GET(0).GetComponent<EnemyLifecycle>();
				nextHit = Time.time + 0.5f;
			}
			// The target is first hit half a second after it is picked, then every 1.5 s while its
			// HP is above zero.
			if (target != null && Time.time >= nextHit && target.HP > 0)
			{
				target.OnHit(6);
				float a = target.GetComponentInChildren<SpriteRenderer>().color.a;
				Say(Name(target.gameObject) + " is hit for 6: HP " + target.HP + (a == 0.5f ? ", hurt" : a == 0.25f ? ", dying: colliders and agent off" : ", no effect"));
				nextHit = Time.time + 1.5f;
			}
			// The end is reported only once an attack has been seen, and the run then goes on for
			// one more second.
			if (attacking.Count > 0 && !PlaySceneManager.instance.GameOn && !ended)
			{
				Say("the game has ended");
				ended = true;
				endAt = Time.time + 1f;
			}
		}
	}

	static string Name(GameObject enemy)
	{
		return Scenes.Get<string>(enemy.GetComponent<EnemyLifecycle>(), "assignedName");
	}

	static void Highlight()
	{
		Scenes.Start("Highlight");
		var mover = Scenes.objects["Highlighter"].GetComponent<HighlightNearestFace>();
		for (int second = 0; second < 10; second++)
		{
			Host.Run(1f);
			var plane = Scenes.Get<pb_Object>(mover, "target");
			int blue = Array.IndexOf(plane.colors, Color.blue);
			int blues = Array.FindAll(plane.colors, c => c.Equals(Color.blue)).Length;
			Say("object at " + mover.transform.position + "; face " + blue + " is blue (" + blues + " of " + plane.faces.Length + "), centred at " + FaceCentre(plane, blue));
		}
	}

	/// <summary>A face's centre in world space: its corners' mean, moved with the plane.</summary>
	public static Vector3 FaceCentre(pb_Object plane, int face)
	{
		Vector3 sum = Vector3.zero;
		// Each corner counts once. A quad at (0,0,0), (1,0,0), (0,0,1), (1,0,1) sums to (2,0,2)
		// and gives (0.5,0,0.5) before the plane's position is added. The plane's rotation is not
		// applied.
		foreach (int i in plane.faces[face].distinctIndices)
			sum = sum + plane.vertices[i];
		return plane.transform.position + sum * (1f / plane.faces[face].distinctIndices.Length);
	}
}
