// Stand-in for the Unity engine (this machine has none): 2D physics with boxes only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1, gravityScale = 1;
		public bool isKinematic;
		internal Vector2 _force;

		/// <summary>Impulse changes the velocity now; Force acts over the next physics step.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) velocity += force / mass;
			else _force += force;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal abstract Vector2 Center { get; }
		internal abstract Vector2 Half { get; }

		/// <summary>
		/// Boxes here are axis-aligned and ignore rotation, unlike Unity's colliders.
		/// </summary>
		public bool OverlapPoint(Vector2 point)
		{
			Vector2 c = Center, h = Half;
			return Math.Abs(point.x - c.x) <= h.x && Math.Abs(point.y - c.y) <= h.y;
		}
	}

	/// <summary>A box at the object's position plus center, scaled by its localScale.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1), center;

		internal override Vector2 Center
		{
			get { Vector3 s = transform.localScale; return (Vector2)transform.position + new Vector2(center.x * s.x, center.y * s.y); }
		}

		internal override Vector2 Half
		{
			get { Vector3 s = transform.localScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
		}
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		const float Touching = 0.001f;
		public static Vector2 gravity = new Vector2(0, -9.81f);
		internal static HashSet<int> _ignored = new HashSet<int>();
		internal static HashSet<Tuple<Collider2D, Collider2D>> _contacts = new HashSet<Tuple<Collider2D, Collider2D>>();

		static int Key(int layer1, int layer2) { return Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) _ignored.Add(Key(layer1, layer2));
			else _ignored.Remove(Key(layer1, layer2));
		}

		/// <summary>The first collider on the mask's layers that the segment crosses.</summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float best = float.MaxValue;
			foreach (Collider2D col in Engine.Active<Collider2D>())
			{
				if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
				Vector2 c = col.Center, h = col.Half;
				float near = 0, far = 1;
				if (Clip(start.x, end.x, c.x - h.x, c.x + h.x, ref near, ref far) && Clip(start.y, end.y, c.y - h.y, c.y + h.y, ref near, ref far) && near < best)
				{
					best = near;
					hit.collider = col;
				}
			}
			return hit;
		}

		static bool Clip(float from, float to, float min, float max, ref float near, ref float far)
		{
			float d = to - from;
			if (d == 0) return from >= min && from <= max;
			float t0 = (min - from) / d, t1 = (max - from) / d;
			near = Math.Max(near, Math.Min(t0, t1));
			far = Math.Min(far, Math.Max(t0, t1));
			return near <= far;
		}

		/// <summary>Moves the bodies one fixed step, then resolves and reports new contacts.</summary>
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>())
			{
				if (!body.isKinematic) body.velocity += gravity * body.gravityScale * dt;
				// The force is applied to kinematic bodies too; in Unity, forces do not move a
				// kinematic Rigidbody2D.
				body.velocity += body._force / body.mass * dt;
				body._force = new Vector2(0, 0);
				body.transform.position += (Vector3)(body.velocity * dt);
			}
			List<Collider2D> cols = Engine.Active<Collider2D>();
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			List<Tuple<Collider2D, Collider2D>> enters = new List<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					Rigidbody2D ra = a.rigidbody2D, rb = b.rigidbody2D;
					if ((ra == null && rb == null) || _ignored.Contains(Key(a.gameObject.layer, b.gameObject.layer))) continue;
					Vector2 ca = a.Center, cb = b.Center, ha = a.Half, hb = b.Half;
					float ox = ha.x + hb.x - Math.Abs(ca.x - cb.x), oy = ha.y + hb.y - Math.Abs(ca.y - cb.y);
					if (ox < -Touching || oy < -Touching) continue;
					// Only one body is pushed out, and its velocity on that axis is zeroed.
					// Unity's solver instead shares the correction by mass and can bounce.
					if (!a.isTrigger && !b.isTrigger && ox > 0 && oy > 0)
					{
						// The moving body is pushed out along the shallower axis.
						bool a_moves = ra != null && !ra.isKinematic;
						Rigidbody2D mover = a_moves ? ra : rb;
						if (mover != null && !mover.isKinematic)
						{
							Vector2 from = a_moves ? cb : ca, at = a_moves ? ca : cb;
							if (ox < oy)
							{
								mover.transform.position += new Vector3(at.x < from.x ? -ox : ox, 0, 0);
								mover.velocity.x = 0;
							}
							else
							{
								mover.transform.position += new Vector3(0, at.y < from.y ? -oy : oy, 0);
								mover.velocity.y = 0;
							}
						}
					}
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (!_contacts.Contains(pair)) enters.Add(pair);
				}
			}
			_contacts = now;
			// Only enter messages are sent; Unity also sends stay and exit messages for both
			// triggers and collisions.
			foreach (Tuple<Collider2D, Collider2D> pair in enters)
			{
				if (pair.Item1.isTrigger || pair.Item2.isTrigger)
				{
					Engine.Send(pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
					Engine.Send(pair.Item2.gameObject, "OnTriggerEnter2D", pair.Item1);
				}
				else
				{
					Engine.Send(pair.Item1.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = pair.Item2.gameObject });
					Engine.Send(pair.Item2.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = pair.Item1.gameObject });
				}
			}
		}
	}
}
