// A plain stand-in for the Unity engine, which can't be had here: physics with axis-aligned boxes
// only, enough for rays, triggers, collisions and a character controller that walks on boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The box in world space.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		public float slopeLimit = 45;
		public bool isGrounded { get; private set; }

		public override Bounds bounds
		{
			get { return new Bounds(transform.position + center, new Vector3(radius * 2, height, radius * 2)); }
		}

		/// <summary>Moves the object: it stands on a box that it came down onto, a box that it
		/// walked into undoes the sideways part, and each box touched is reported to it.</summary>
		public void Move(Vector3 motion)
		{
			Vector3 before = transform.position;
			float bottom = bounds.min.y;
			transform.position = before + motion;
			isGrounded = false;
			List<BoxCollider> touched = new List<BoxCollider>();
			foreach (BoxCollider box in Physics.Solid().OfType<BoxCollider>())
			{
				if (box.gameObject == gameObject || !box.bounds.Intersects(bounds)) continue;
				touched.Add(box);
				Vector3 p = transform.position;
				if (bottom >= box.bounds.max.y - 0.01f)
				{
					p.y += box.bounds.max.y - bounds.min.y;
					isGrounded = true;
				}
				else
				{
					p.x = before.x;
					p.z = before.z;
				}
				transform.position = p;
			}
			foreach (BoxCollider box in touched)
				Engine.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = box });
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		/// <summary>Pairs of colliders that touched on the last frame.</summary>
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Enabled()
		{
			return Engine.ActiveObjects().SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled);
		}

		internal static IEnumerable<Collider> Solid() { return Enabled().Where(c => !c.isTrigger); }

		/// <summary>The nearest enabled solid collider along the ray; a box that holds the ray's
		/// start is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			Vector3 dir = direction.normalized;
			foreach (Collider c in Solid())
			{
				Bounds b = c.bounds;
				float d = b.Enter(origin, dir);
				if (b.Contains(origin) || d < 0 || d > maxDistance || d >= hit.distance) continue;
				hit = new RaycastHit { collider = c, distance = d };
			}
			return hit.collider != null;
		}

		public static bool Linecast(Vector3 start, Vector3 end)
		{
			RaycastHit hit;
			return Raycast(start, end - start, out hit, (end - start).magnitude);
		}

		/// <summary>After Update: trigger messages for pairs where either is a trigger, else
		/// OnCollisionEnter on first contact when neither is a character controller.</summary>
		internal static void Contacts()
		{
			Collider[] all = Enabled().ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					bool first = !contacts.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						if (first) Both(a, b, "OnTriggerEnter");
						Both(a, b, "OnTriggerStay");
					}
					else if (first && !(a is CharacterController) && !(b is CharacterController))
					{
						Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
						Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
					}
				}
			foreach ((Collider a, Collider b) in contacts)
				if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a && b)
					Both(a, b, "OnTriggerExit");
			contacts = now;
		}

		static void Both(Collider a, Collider b, string message)
		{
			Engine.Send(a.gameObject, message, b);
			Engine.Send(b.gameObject, message, a);
		}
	}
}
