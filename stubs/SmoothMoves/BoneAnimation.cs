// Stand-in for SmoothMoves' BoneAnimation, UserTriggerEvent and UserTriggerDelegate (not SmoothMoves' code): a clip
// plays for its length on the simulated clock (advanced in Update) and fires one user trigger on the way to every
// registered delegate. No animation asset exists: every clip name is known and lasts the default length.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public class UserTriggerEvent
	{
		public string animationName;
	}

	// A clip's playback state: its speed scales how fast it plays.
	public class AnimationState
	{
		public float speed = 1f;
		public float length = BoneAnimation.DefaultClipLength;
	}

	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	public class BoneAnimation : MonoBehaviour
	{
		// Stand-in for the clip lengths of the missing asset.
		public const float DefaultClipLength = 0.5f;

		public bool playAutomatically = true;
		public string mDefaultAnimationName = "default";
		public Material[] mMaterialSource = new Material[0];
		public Color mMeshColor = Color.white;

		readonly List<UserTriggerDelegate> userTriggers = new List<UserTriggerDelegate>();
		readonly Queue<string> queued = new Queue<string>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		// Runtime state, not serialized: a clone starts stopped, as in Unity.
		[System.NonSerialized] string current;
		[System.NonSerialized] bool playing;
		[System.NonSerialized] bool triggerFired;
		[System.NonSerialized] float clipTime;

		public void RegisterUserTriggerDelegate(UserTriggerDelegate userTriggerDelegate)
		{
			if (userTriggerDelegate != null) userTriggers.Add(userTriggerDelegate);
		}

		public int GetAnimationClipIndex(string clipName) { return string.IsNullOrEmpty(clipName) ? -1 : 0; }

		public void Play() { Play(mDefaultAnimationName); }

		public void Play(string clipName)
		{
			queued.Clear();
			Begin(clipName);
		}

		public void PlayQueued(string clipName)
		{
			if (playing) queued.Enqueue(clipName);
			else Begin(clipName);
		}

		public void Stop()
		{
			playing = false;
			queued.Clear();
		}

		public AnimationState this[string clipName]
		{
			get {
				AnimationState state;
				if (!states.TryGetValue(clipName, out state)) states[clipName] = state = new AnimationState();
				return state;
			}
		}

		public bool IsPlaying(string clipName) { return playing && current == clipName; }

		void Start()
		{
			if (playAutomatically && !playing) Play();
		}

		void Begin(string clipName)
		{
			current = clipName;
			clipTime = 0f;
			triggerFired = false;
			playing = true;
		}

		void Update()
		{
			if (!playing) return;
			string clip = current;
			AnimationState state = this[clip];
			clipTime += Time.deltaTime * state.speed;
			if (!triggerFired && clipTime >= state.length * 0.5f) {
				triggerFired = true;
				UserTriggerEvent evt = new UserTriggerEvent { animationName = clip };
				foreach (UserTriggerDelegate d in userTriggers.ToArray()) d(evt);
				if (!playing || current != clip || clipTime == 0f) return;
			}
			if (clipTime < state.length) return;
			playing = false;
			if (queued.Count > 0) Begin(queued.Dequeue());
		}
	}
}
