// Stand-in for DOTween (DG.Tweening): a small working replacement. Tweens advance on the
// engine's frames; DOMove moves a transform there over the duration, DOPunchScale swings its
// scale by the punch and back to where it was by the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public class Tweener
	{
		internal Transform target;
		internal float duration;
		internal float elapsed;
		internal Action<float> apply;
	}

	public static class DOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();

		/// <summary>Hooks the tweens to the engine's frames; calling it again changes nothing.</summary>
		public static void Init()
		{
			EngineLoop.frameTick -= Update;
			EngineLoop.frameTick += Update;
		}

		internal static Tweener Add(Transform target, float duration, Action<float> apply)
		{
			Init();
			Tweener t = new Tweener { target = target, duration = duration, apply = apply };
			tweens.Add(t);
			return t;
		}

		static void Update(float step)
		{
			foreach (Tweener t in tweens.ToArray())
			{
				if (t.target == null) { tweens.Remove(t); continue; }
				t.elapsed += step;
				float p = t.duration <= 0f ? 1f : Math.Min(1f, t.elapsed / t.duration);
				t.apply(p);
				if (p >= 1f) tweens.Remove(t);
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping)
		{
			Vector3 start = target.position;
			return DOTween.Add(target, duration, p =>
			{
				Vector3 v = start + (endValue - start) * p;
				target.position = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
			});
		}

		/// <summary>
		/// Vibrato 0 gives one swing out and back; more gives that many half swings, fading out,
		/// with the swings below the start scaled by the elasticity.
		/// </summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			Vector3 start = target.localScale;
			return DOTween.Add(target, duration, p =>
			{
				double swing = vibrato <= 0 ? Math.Sin(Math.PI * p) : Math.Sin(Math.PI * vibrato * p) * (1 - p);
				if (swing < 0) swing *= elasticity;
				target.localScale = p >= 1f ? start : start + punch * (float)swing;
			});
		}
	}
}
