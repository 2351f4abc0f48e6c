// Stand-in for the Unity engine's physics and camera: sphere colliders, overlap and ray queries,
// rigidbodies that move by their velocity, and a plain perspective camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal virtual float Radius { get { return 0f; } }
		internal virtual Vector3 Centre { get { return transform.position; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;

		internal override float Radius { get { return radius; } }
		internal override Vector3 Centre { get { return transform.position + center; } }
	}

	public class Rigidbody : Component
	{
		/// <summary>Moves the object each frame.</summary>
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public static class Physics
	{
		static List<Collider> InMask(int layerMask)
		{
			return EngineLoop.All<Collider>().FindAll(c => (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		/// <summary>
		/// Fills results with the colliders in the mask's layers whose sphere meets the query's,
		/// nearest first, and returns how many (at most the buffer's length).
		/// </summary>
		public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
		{
			List<Collider> found = InMask(layerMask).FindAll(c => Vector3.Distance(c.Centre, position) <= radius + c.Radius);
			found.Sort((a, b) => Vector3.Distance(a.Centre, position).CompareTo(Vector3.Distance(b.Centre, position)));
			int n = Math.Min(found.Count, results.Length);
			for (int i = 0; i < n; i++) results[i] = found[i];
			return n;
		}

		/// <summary>The nearest collider in the mask's layers on the ray, within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (Collider c in InMask(layerMask))
			{
				Vector3 oc = c.Centre - ray.origin;
				float along = Vector3.Dot(oc, ray.direction);
				float miss = oc.magnitude * oc.magnitude - along * along;
				float r2 = c.Radius * c.Radius;
				if (miss > r2) continue;
				float half = (float)Math.Sqrt(r2 - miss);
				float t = along - half >= 0 ? along - half : along + half;
				if (t < 0 || t > maxDistance || (any && t >= hitInfo.distance)) continue;
				hitInfo = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
				any = true;
			}
			return any;
		}
	}

	/// <summary>
	/// A plain perspective camera: the screen's centre looks along its forward from its position;
	/// ScreenPointToRay and WorldToScreenPoint are each other's inverse, z being the depth.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main { get { return EngineLoop.All<Camera>().Find(c => c.gameObject.tag == "MainCamera"); } }

		void Basis(out Vector3 f, out Vector3 right, out Vector3 up, out float k)
		{
			f = transform.forward;
			right = Vector3.Cross(Vector3.up, f).normalized;
			if (right.magnitude == 0f) right = new Vector3(1, 0, 0);
			up = Vector3.Cross(f, right);
			k = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
		}

		public Ray ScreenPointToRay(Vector3 pos)
		{
			Basis(out Vector3 f, out Vector3 right, out Vector3 up, out float k);
			float half = Screen.height / 2f;
			float nx = (pos.x - Screen.width / 2f) / half, ny = (pos.y - half) / half;
			return new Ray(transform.position, f + right * (nx * k) + up * (ny * k));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Basis(out Vector3 f, out Vector3 right, out Vector3 up, out float k);
			Vector3 d = position - transform.position;
			float z = Vector3.Dot(d, f), half = Screen.height / 2f;
			return new Vector3(Screen.width / 2f + Vector3.Dot(d, right) / (z * k) * half, half + Vector3.Dot(d, up) / (z * k) * half, z);
		}
	}
}
