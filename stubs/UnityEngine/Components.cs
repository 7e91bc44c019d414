// Stand-in for Unity's built-in components: physics boxes, renderers and materials, camera, audio (silent), animator, UI (nothing drawn).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	/// <summary>A box of the given size around the object (scaled, not rotated).</summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one;
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, size)); } }
		public Rigidbody attachedRigidbody
		{
			get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
		}
	}

	public class BoxCollider : Collider { }

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public struct RaycastHit
	{
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static Collider[] Live()
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToArray();
		}

		/// <summary>One fixed step: bodies move by their velocity, then overlapping boxes get trigger or collision messages.</summary>
		internal static void Step(float dt)
		{
			foreach (var go in Engine.objects.ToArray())
			{
				var rb = go.GetComponent<Rigidbody>();
				// Bodies only move by their velocity in this stub; Unity also applies gravity to
				// non-kinematic bodies by default and pushes solid colliders apart, while here
				// overlapping boxes just pass through each other and only get messages.
				if (rb && !rb.isKinematic && go.activeInHierarchy && rb.velocity != Vector3.zero) go.transform.position += rb.velocity * dt;
			}
			var cols = Live();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((!ra && !rb) || (ra && ra == rb) || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
				}
			foreach (var p in now) Notify(p, touching.Contains(p) ? "Stay" : "Enter");
			foreach (var p in touching.ToArray()) if (!now.Contains(p) && p.Item1 && p.Item2) Notify(p, "Exit");
			touching = now;
		}

		static void Notify((Collider, Collider) p, string phase)
		{
			bool trigger = p.Item1.isTrigger || p.Item2.isTrigger;
			Deliver(p.Item1, p.Item2, trigger, phase);
			Deliver(p.Item2, p.Item1, trigger, phase);
		}

		static void Deliver(Collider self, Collider other, bool trigger, string phase)
		{
			object arg = trigger ? (object)other : new Collision { collider = other };
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
			var targets = new List<GameObject> { self.gameObject };
			var rb = self.attachedRigidbody;
			if (rb && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
			foreach (var go in targets)
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (mb.enabled && mb.awoken && go.activeInHierarchy) Engine.Send(mb, msg, arg);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		/// <summary>The nearest collider box the ray enters (boxes holding the ray's origin are not hit).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			float best = maxDistance;
			bool any = false;
			foreach (var c in Live())
			{
				var b = c.bounds;
				if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > best) continue;
				best = d; any = true;
				// Only the distance is filled in this stub; Unity's RaycastHit also carries the
				// hit point, normal and collider.
				hit = new RaycastHit { distance = d };
			}
			return any;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class MaterialPropertyBlock
	{
		internal Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetMatrix(string name, Matrix4x4 value) { values[name] = value; }
	}

	public class Renderer : Component
	{
		Material m_material;
		/// <summary>The renderer's own material, made on first use.</summary>
		public Material material { get { return m_material ?? (m_material = new Material()); } }
		public Vector3 size = Vector3.one;
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, size)); } }
		readonly Dictionary<int, MaterialPropertyBlock> blocks = new Dictionary<int, MaterialPropertyBlock>();
		public void GetPropertyBlock(MaterialPropertyBlock dest, int materialIndex)
		{
			dest.values = blocks.TryGetValue(materialIndex, out var b) ? new Dictionary<string, object>(b.values) : new Dictionary<string, object>();
		}
		public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
		{
			blocks[materialIndex] = new MaterialPropertyBlock { values = new Dictionary<string, object>(properties.values) };
		}
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		/// <summary>0..1 across the view, z the depth in front of the camera (negative behind).</summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (l.z == 0) l.z = 1e-5f;
			return new Vector3(0.5f + l.x / (2 * l.z * t * aspect), 0.5f + l.y / (2 * l.z * t), l.z);
		}
	}

	public class AudioListener : Behaviour { public static float volume = 1f; }

	public class AudioClip : Object { }

	/// <summary>Plays nothing; keeps what a player of sound would show.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true here until Pause, even for a clip that does not loop; in Unity it
		/// turns false once such a clip has finished.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
	}


	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour { }

	[RequireComponent(typeof(RectTransform))]
	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action a) { listeners.Add(a); }
		public void Invoke() { foreach (var a in listeners.ToArray()) a(); }
	}

	public class UnityEvent<T>
	{
		readonly List<Action<T>> listeners = new List<Action<T>>();
		public void AddListener(Action<T> a) { listeners.Add(a); }
		public void Invoke(T v) { foreach (var a in listeners.ToArray()) a(v); }
	}
}

namespace UnityEngine.UI
{
	/// <summary>Base of the UI's visible parts: a colour on a RectTransform; nothing is drawn.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic { public string text = ""; }
	public class RawImage : Graphic { }
	public class Image : Graphic { public float fillAmount = 1f; }

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : Behaviour { public bool interactable = true; }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue, maxValue = 1f;
		float m_value;
		public float value
		{
			get { return m_value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == m_value) return;
				m_value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
