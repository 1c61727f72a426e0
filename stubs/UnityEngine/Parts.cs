/*
 * Stand-in for the Unity engine's parts, not the engine: nothing is drawn or heard. Renderers, texts
 * and the audio source keep what was set on them for the start and the tests to read; sprites, clips
 * and materials are blank placeholders with a name.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		internal MeshRenderer owner;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Behaviour
	{
		Material assigned;

		/// <summary>
		/// As in Unity, the first read gives this renderer a copy of its own, so that a change stays on
		/// it; a clone's renderer reads its own copy too.
		/// </summary>
		public Material material
		{
			get
			{
				if (assigned.owner != this)
					assigned = new Material(assigned) { owner = this };
				return assigned;
			}
			set { assigned = value; }
		}
	}

	public class BoxCollider : Behaviour
	{
	}

	public class SphereCollider : Behaviour
	{
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	/// <summary>There is no sound device: each Play is recorded, with where the source stood.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public readonly List<(AudioClip clip, Vector3 position)> played = new List<(AudioClip clip, Vector3 position)>();

		public void Play()
		{
			played.Add((clip, transform.position));
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float aspect = 16f / 9f;

		/// <summary>The scene's first active camera.</summary>
		public static Camera main
		{
			get
			{
				foreach (var go in Host.objects)
					if (go.activeInHierarchy && go.GetComponent<Camera>() != null)
						return go.GetComponent<Camera>();
				return null;
			}
		}

		/// <summary>x and y run 0 to 1 across the view; z is the distance in front, negative behind.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint(position);
			float halfHeight = p.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			return new Vector3(0.5f + p.x / (2f * halfHeight * aspect), 0.5f + p.y / (2f * halfHeight), p.z);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.AI
{
	/// <summary>
	/// Stands in for navigation: each frame an enabled agent walks its object in a straight line toward
	/// its destination by speed × deltaTime, and stops on it.
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		public int avoidancePriority = 50;

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			destination = newPosition;
			return true;
		}

		void Update()
		{
			Vector3 toGo = destination - transform.position;
			float step = speed * Time.deltaTime, left = toGo.magnitude;
			transform.position = left <= step ? destination : transform.position + toGo * (step / left);
		}
	}
}
