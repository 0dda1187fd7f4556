// Stand-in helper for the ad SDK stand-ins (not any vendor's code): runs an action on a later frame, from the engine's
// per-frame Tick; pending actions are dropped when the engine resets.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace StandIn.Ads
{
	internal static class NextFrame
	{
		static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
		static readonly List<Action> resets = new List<Action>();

		static NextFrame()
		{
			Engine.Tick += Tick;
			Engine.Resetting += () => {
				pending.Clear();
				foreach (Action reset in resets) reset();
			};
		}

		internal static void OnReset(Action reset) { resets.Add(reset); }

		internal static void Post(Action action) { pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action)); }

		static void Tick()
		{
			int frame = Time.frameCount;
			List<KeyValuePair<int, Action>> due = pending.FindAll(p => p.Key < frame);
			pending.RemoveAll(p => p.Key < frame);
			foreach (KeyValuePair<int, Action> p in due) p.Value();
		}
	}
}
