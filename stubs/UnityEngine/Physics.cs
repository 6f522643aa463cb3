// Stand-in for the Unity engine: physics without a simulation. Every enabled collider is a box from
// its transform (position and scale); rays and lines are cast against those boxes by layer mask, and
// trigger messages are sent when a box starts or stops overlapping a trigger box.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Bounds bounds { get { return WorldBox(); } }
		internal virtual Bounds WorldBox() { return Physics.BoxOf(transform, Vector3.zero, Vector3.one); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds WorldBox() { return Physics.BoxOf(transform, center, size); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		internal override Bounds WorldBox() { return Physics.BoxOf(transform, center, new Vector3(radius * 2, height, radius * 2)); }
	}


	public class CharacterController : CapsuleCollider
	{
		public Vector3 velocity { get; private set; }
		/// <summary>
		/// Moves by the full motion, with no collision, sliding or step handling and no
		/// CollisionFlags result, unlike Unity's CharacterController.
		/// </summary>
		public void Move(Vector3 motion) { transform.position += motion; velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Physics
	{
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>
		/// The box stays aligned to the world axes and ignores the transform's rotation, unlike
		/// Unity colliders, which turn with their object.
		/// </summary>
		internal static Bounds BoxOf(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 s = t.lossyScale;
			Vector3 world = t.TransformPoint(center);
			return new Bounds(world, new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
		}

		static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject g in PlayerLoop.objects)
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is Collider && !c.destroyed && ((Collider)c).enabled) list.Add((Collider)c);
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				if (c.WorldBox().IntersectRay(ray, out d) && d <= distance && d < best)
				{
					best = d;
					// The normal is always the reversed ray direction, not the surface normal of
					// the face hit as in Unity.
					hit = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c, normal = -ray.direction };
				}
			}
			return best < float.MaxValue;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit hit;
			return Raycast(new Ray(start, end - start), out hit, Vector3.Distance(start, end), layerMask);
		}

		/// <summary>OnTriggerEnter/OnTriggerExit to the scripts of both objects (disabled ones too, as Unity does) when a box starts or stops overlapping a trigger.</summary>
		internal static void SendTriggers()
		{
			List<Collider> live = Live();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					// Sends trigger messages with no Rigidbody on either object, which Unity
					// requires.
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					if (a.WorldBox().Intersects(b.WorldBox())) now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			foreach (KeyValuePair<Collider, Collider> pair in now)
				if (!touching.Contains(pair)) Message(pair, "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> pair in touching)
				if (!now.Contains(pair) && pair.Key && pair.Value) Message(pair, "OnTriggerExit");
			touching = now;
		}

		static void Message(KeyValuePair<Collider, Collider> pair, string message)
		{
			foreach (Component c in pair.Key.gameObject.components.ToArray())
				if (c is MonoBehaviour) PlayerLoop.Send((MonoBehaviour)c, message, pair.Value);
			foreach (Component c in pair.Value.gameObject.components.ToArray())
				if (c is MonoBehaviour) PlayerLoop.Send((MonoBehaviour)c, message, pair.Key);
		}

		internal static void Reset() { touching.Clear(); }
	}
}
