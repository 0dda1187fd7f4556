// Stand-in for Demigiant DOTween's DOTween class and extension methods (not DOTween's code): the generic and shortcut tweens the game calls, settings, OnComplete and Kill.
using System;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float from = 0f;
			return TweenManager.New<Tweener>(null, duration, () => from = getter(), p => setter(Mathf.LerpUnclamped(from, endValue, p)));
		}

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			float from = 0f;
			return TweenManager.New<Tweener>(null, duration, () => from = getter().a, p =>
			{
				Color c = getter();
				c.a = Mathf.LerpUnclamped(from, endValue, p);
				setter(c);
			});
		}
	}

	public static class ShortcutExtensions
	{
		// axis -1 tweens the whole vector; 0 or 1 tweens x or y alone and leaves the other axes as they are.
		static Vector3 Axis(Vector3 cur, Vector3 from, Vector3 end, int axis, float p)
		{
			if (axis < 0) return Vector3.LerpUnclamped(from, end, p);
			cur[axis] = Mathf.LerpUnclamped(from[axis], end[axis], p);
			return cur;
		}

		static Tweener Move(Transform t, bool local, Vector3 end, int axis, float duration)
		{
			Vector3 from = Vector3.zero;
			return TweenManager.New<Tweener>(t, duration, () => from = local ? t.localPosition : t.position, p =>
			{
				if (local) t.localPosition = Axis(t.localPosition, from, end, axis, p);
				else t.position = Axis(t.position, from, end, axis, p);
			});
		}

		/// <summary>
		/// The snapping argument is ignored by these shortcuts, so positions are never rounded to
		/// whole numbers as DOTween rounds them when snapping is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) { return Move(target, false, endValue, -1, duration); }
		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Move(target, false, new Vector3(endValue, 0f, 0f), 0, duration); }
		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return Move(target, false, new Vector3(0f, endValue, 0f), 1, duration); }
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Move(target, true, new Vector3(endValue, 0f, 0f), 0, duration); }
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return Move(target, true, new Vector3(0f, endValue, 0f), 1, duration); }

		static Tweener Scale(Transform t, Vector3 end, int axis, float duration)
		{
			Vector3 from = Vector3.one;
			return TweenManager.New<Tweener>(t, duration, () => from = t.localScale, p => t.localScale = Axis(t.localScale, from, end, axis, p));
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) { return Scale(target, endValue, -1, duration); }
		public static Tweener DOScale(this Transform target, float endValue, float duration) { return Scale(target, new Vector3(endValue, endValue, endValue), -1, duration); }
		public static Tweener DOScaleX(this Transform target, float endValue, float duration) { return Scale(target, new Vector3(endValue, 0f, 0f), 0, duration); }

		static Tweener Rotate(Transform t, bool local, Vector3 end, float duration, RotateMode mode)
		{
			Quaternion from = Quaternion.identity;
			Vector3 fromEuler = Vector3.zero, change = Vector3.zero;
			return TweenManager.New<Tweener>(t, duration, () =>
			{
				from = local ? t.localRotation : t.rotation;
				fromEuler = from.eulerAngles;
				change = mode == RotateMode.Fast
					? new Vector3(Mathf.DeltaAngle(fromEuler.x, end.x), Mathf.DeltaAngle(fromEuler.y, end.y), Mathf.DeltaAngle(fromEuler.z, end.z))
					: end - fromEuler;
			}, p =>
			{
				Quaternion q;
				if (mode == RotateMode.WorldAxisAdd) q = Quaternion.Euler(end * p) * from;
				else if (mode == RotateMode.LocalAxisAdd) q = from * Quaternion.Euler(end * p);
				else q = Quaternion.Euler(fromEuler + change * p);
				if (local) t.localRotation = q; else t.rotation = q;
			});
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Rotate(target, false, endValue, duration, mode); }
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Rotate(target, true, endValue, duration, mode); }

		/// <summary>
		/// The snapping argument is ignored here as well.
		/// </summary>
		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			int jumps = Math.Max(numJumps, 1);
			return TweenManager.New<Sequence>(target, duration, () => from = target.position, p =>
			{
				Vector3 v = Vector3.LerpUnclamped(from, endValue, p);
				float seg = Mathf.Clamp01(p) * jumps;
				int k = Math.Min((int)seg, jumps - 1);
				float f = seg - k;
				v.y += jumpPower * 4f * f * (1f - f);
				target.position = v;
			});
		}

		/// <summary>
		/// The target moves along straight segments from its current position through each point,
		/// at even speed by distance. pathType, pathMode, resolution and gizmoColor are ignored, so
		/// a CatmullRom path stays straight-edged instead of curving as it would in DOTween.
		/// </summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			Vector3[] pts = new Vector3[path.Length + 1];
			Array.Copy(path, 0, pts, 1, path.Length);
			float total = 0f;
			return TweenManager.New<Tweener>(target, duration, () =>
			{
				pts[0] = target.position;
				total = 0f;
				for (int i = 1; i < pts.Length; i++) total += Vector3.Distance(pts[i - 1], pts[i]);
			}, p =>
			{
				float d = Mathf.Clamp01(p) * total;
				for (int i = 1; i < pts.Length; i++)
				{
					float len = Vector3.Distance(pts[i - 1], pts[i]);
					if (d <= len && len > 0f) { target.position = Vector3.LerpUnclamped(pts[i - 1], pts[i], d / len); return; }
					d -= len;
				}
				target.position = pts[pts.Length - 1];
			});
		}

		public static int DOKill(this Component target, bool complete = false) { return TweenManager.KillTarget(target, complete); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && !t.started) t.delay = delay;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t == null) return t;
			t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
			t.loopType = loopType;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onComplete = action;
			return t;
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null) t.Kill(complete);
		}
	}
}
