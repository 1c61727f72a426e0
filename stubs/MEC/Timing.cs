/*
 * Replaces the MEC coroutine package with a small working scheduler of the calls the game makes,
 * written from those calls. Timing is a MonoBehaviour made in the scene on first use; the stand-in
 * engine's frame loop ticks it through Update, and it stops with its scene.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
	public enum Segment
	{
		Update,
		SlowUpdate
	}

	public class Timing : MonoBehaviour
	{
		/// <summary>SlowUpdate coroutines are resumed on a tick this often, eight times a second.</summary>
		public const float SlowUpdateSeconds = 1f / 8f;
		/// <summary>Yielded to be resumed on the next tick.</summary>
		public static readonly float WaitForOneFrame = float.NegativeInfinity;

		class Coroutine
		{
			public IEnumerator<float> steps;
			public Segment segment;
			public string tag;
			public float resumeAt;
			public bool killed;
		}

		static Timing current;
		/// <summary>While a coroutine runs: the time it was due at, which its next wait counts from.</summary>
		static float localTime = float.NaN;
		readonly List<Coroutine> coroutines = new List<Coroutine>();
		float nextSlowTick;

		static Timing Instance
		{
			get
			{
				if (current == null || !current.gameObject.activeInHierarchy)
					current = new GameObject("Timing").AddComponent<Timing>();
				return current;
			}
		}

		public static void RunCoroutine(IEnumerator<float> coroutine, string tag)
		{
			RunCoroutine(coroutine, Segment.Update, tag);
		}

		/// <summary>Runs the coroutine at once up to its first yield, then on the ticks of its segment.</summary>
		public static void RunCoroutine(IEnumerator<float> coroutine, Segment segment = Segment.Update, string tag = null)
		{
			var c = new Coroutine { steps = coroutine, segment = segment, tag = tag };
			Instance.coroutines.Add(c);
			Step(c, Time.time);
		}

		/// <summary>Ends every coroutine with the tag, the calling one included; none is resumed again.</summary>
		public static void KillCoroutines(string tag)
		{
			foreach (var c in Instance.coroutines)
				if (c.tag == tag)
					c.killed = true;
		}

		/// <summary>
		/// Yielded to be resumed that many seconds later, counted from when the coroutine was due, so
		/// that waits in a row keep their times on the slower tick.
		/// </summary>
		public static float WaitForSeconds(float waitTime)
		{
			return (float.IsNaN(localTime) ? Time.time : localTime) + waitTime;
		}

		void Update()
		{
			bool slowTick = Time.time >= nextSlowTick;
			if (slowTick)
				nextSlowTick = Time.time + SlowUpdateSeconds;
			foreach (var c in coroutines.ToArray())
				if (!c.killed && (slowTick || c.segment == Segment.Update) && Time.time >= c.resumeAt)
					Step(c, float.IsNegativeInfinity(c.resumeAt) ? Time.time : c.resumeAt);
			coroutines.RemoveAll(c => c.killed);
		}

		static void Step(Coroutine c, float dueAt)
		{
			float outer = localTime;
			localTime = dueAt;
			if (c.steps.MoveNext())
				c.resumeAt = c.steps.Current;
			else
				c.killed = true;
			localTime = outer;
		}
	}
}
