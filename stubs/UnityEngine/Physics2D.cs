// Stand-in for the Unity engine's 2D physics as far as the game uses it: box and circle
// colliders (which also make an object touchable) and Physics2D.Raycast against them.
using System;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;

		// Distance along the ray (origin, unit direction) to this collider, or -1 when missed.
		internal abstract float Intersect(Vector2 origin, Vector2 direction);

		internal Vector2 Center => transform.TransformPoint(offset);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override float Intersect(Vector2 origin, Vector2 direction)
		{
			Vector3 o = transform.InverseTransformPoint(origin);
			Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
			Vector2 min = offset - size / 2f, max = offset + size / 2f;
			float tMin = 0f, tMax = float.MaxValue;
			for (int axis = 0; axis < 2; axis++)
			{
				float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
				float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
				if (Math.Abs(da) < 1e-8f)
				{
					if (oa < lo || oa > hi) return -1f;
					continue;
				}
				float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax) return -1f;
			}
			// t is measured in the collider's space along d, which is one world unit long.
			return tMin;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float Intersect(Vector2 origin, Vector2 direction)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			Vector2 m = origin - Center;
			float b = m.x * direction.x + m.y * direction.y;
			float c = m.x * m.x + m.y * m.y - r * r;
			if (c <= 0f) return 0f;
			float disc = b * b - c;
			if (b > 0f || disc < 0f) return -1f;
			return -b - (float)Math.Sqrt(disc);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform => collider != null ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
		{
			Vector2 dir = direction.normalized;
			RaycastHit2D best = default;
			// Every enabled collider on an active object is tested; Unity also filters by layer,
			// skipping the Ignore Raycast layer by default.
			foreach (Collider2D c in Host.AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()))
			{
				if (!c.enabled) continue;
				float t = c.Intersect(origin, dir);
				if (t < 0f || t > distance || (best.collider != null && t >= best.distance)) continue;
				best = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t };
			}
			return best;
		}
	}
}
