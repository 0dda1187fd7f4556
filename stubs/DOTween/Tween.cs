// Stand-in for Demigiant DOTween's DG.Tweening core types (not DOTween's code): tweens that run on the engine's simulated clock, reach their end value after their duration and then call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
	// The game imports this namespace but names none of its types; this keeps the namespace present.
	public struct NoOptions { }
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType { Restart, Yoyo, Incremental }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public abstract class Tween
	{
		internal Object target;
		internal bool hasTarget;
		internal float duration, delay, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool started, active = true;
		internal int createdFrame;
		internal TweenCallback onComplete;
		// begin captures the start values (when the delay is over); apply gets the position: 0..1 in a loop, plus the loop index for Incremental loops.
		internal Action begin;
		internal Action<float> apply;

		internal Tween() { createdFrame = Time.frameCount; }

		float Position(int loop, float f)
		{
			if (loopType == LoopType.Yoyo) return loop % 2 == 0 ? f : 1f - f;
			if (loopType == LoopType.Incremental) return loop + f;
			return f;
		}

		bool TargetGone() { return hasTarget && target == null; }

		bool Apply(float p)
		{
			try { apply(p); return true; }
			catch (Exception e)
			{
				Debug.LogWarning("DOTween stand-in: a tween's target failed and the tween was killed: " + e.Message);
				active = false;
				return false;
			}
		}

		void Begin()
		{
			started = true;
			if (begin != null) begin();
		}

		internal void Advance(float dt)
		{
			if (!active) return;
			if (TargetGone()) { active = false; return; }
			if (!started)
			{
				delay -= dt;
				if (delay > 0f) return;
				dt = -delay;
				try { Begin(); }
				catch (Exception e) { Debug.LogWarning("DOTween stand-in: a tween could not start and was killed: " + e.Message); active = false; return; }
			}
			elapsed += dt;
			if (loops > 0 && elapsed >= duration * loops - 1e-5f) { Finish(); return; }
			if (duration <= 0f) { Apply(Position(0, 1f)); return; }
			int loop = (int)(elapsed / duration);
			Apply(Position(loop, (elapsed - loop * duration) / duration));
		}

		void Finish()
		{
			if (!Apply(Position(Math.Max(loops, 1) - 1, 1f))) return;
			active = false;
			if (onComplete == null) return;
			try { onComplete(); }
			catch (Exception e)
			{
				// When Engine.RethrowExceptions is set, an exception from OnComplete leaves the
				// tick; DOTween's safe mode instead catches and logs errors raised inside tween
				// callbacks.
				if (Engine.RethrowExceptions) throw;
				Debug.LogException(e);
			}
		}

		internal void Kill(bool complete)
		{
			if (!active) return;
			if (complete && !TargetGone())
			{
				if (!started)
				{
					try { Begin(); }
					catch (Exception) { active = false; return; }
				}
				Finish();
			}
			active = false;
		}
	}

	public sealed class Tweener : Tween { }

	public sealed class Sequence : Tween { }

	internal static class TweenManager
	{
		static readonly List<Tween> tweens = new List<Tween>();

		static TweenManager()
		{
			Engine.Tick += Update;
			Engine.Resetting += tweens.Clear;
		}

		internal static T New<T>(Object target, float duration, Action begin, Action<float> apply) where T : Tween, new()
		{
			T t = new T();
			t.target = target;
			t.hasTarget = !ReferenceEquals(target, null);
			t.duration = duration;
			t.begin = begin;
			t.apply = apply;
			tweens.Add(t);
			return t;
		}

		static void Update()
		{
			float dt = Time.deltaTime;
			int frame = Time.frameCount;
			foreach (Tween t in tweens.ToArray())
				if (t.active && t.createdFrame != frame) t.Advance(dt);
			tweens.RemoveAll(t => !t.active);
		}

		internal static int KillTarget(Object target, bool complete)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
				if (t.active && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
			return n;
		}
	}
}
