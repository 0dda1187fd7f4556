// Stand-in for 2D Toolkit's tk2dSpriteAnimator and tk2dSpriteAnimationClip (not tk2d's code): a clip plays for its
// length on the simulated clock (advanced in Update), fires its frame event once on the way, then reports completion
// unless it loops. No clip asset exists: any name gives a clip of that name with the default length.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name = "";
	// Clips loop only where the game says so; a one-shot is the safe default when no asset tells.
	public WrapMode wrapMode = WrapMode.Once;
	public float fps = 30f;
	// Stand-in for the asset's frame list: 15 frames at 30 fps last 0.5 s; the frame event sits on the middle frame.
	public int frameCount = 15;

	internal float Length { get { return fps > 0f ? frameCount / fps : 0f; } }
	internal int EventFrame { get { return frameCount / 2; } }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public bool playAutomatically;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	const string DefaultClipName = "default";
	readonly Dictionary<string, tk2dSpriteAnimationClip> clips = new Dictionary<string, tk2dSpriteAnimationClip>();
	// Runtime state, not serialized: a clone starts stopped, as in Unity.
	[NonSerialized] tk2dSpriteAnimationClip current;
	[NonSerialized] bool playing;
	[NonSerialized] bool eventFired;
	[NonSerialized] float clipTime;

	public tk2dBaseSprite Sprite
	{
		get
		{
			// tk2d requires a sprite beside the animator; one is added where the object has none.
			tk2dBaseSprite s = GetComponent<tk2dBaseSprite>();
			return s != null ? s : gameObject.AddComponent<tk2dSprite>();
		}
	}

	public tk2dSpriteAnimationClip GetClipByName(string clipName)
	{
		clipName = clipName ?? "";
		tk2dSpriteAnimationClip clip;
		if (!clips.TryGetValue(clipName, out clip)) {
			clip = new tk2dSpriteAnimationClip { name = clipName };
			clips[clipName] = clip;
		}
		return clip;
	}

	public void Play() { PlayClip(current ?? GetClipByName(DefaultClipName), 0); }
	public void Play(string clipName) { PlayClip(GetClipByName(clipName), 0); }
	public void PlayFromFrame(int frame) { PlayClip(current ?? GetClipByName(DefaultClipName), frame); }

	public void Stop() { playing = false; }
	public void StopAndResetFrame() { playing = false; clipTime = 0f; }

	public bool IsPlaying(string clipName) { return playing && current != null && current.name == clipName; }

	void Start()
	{
		if (playAutomatically && !playing) Play();
	}

	void PlayClip(tk2dSpriteAnimationClip clip, int frame)
	{
		current = clip;
		clipTime = clip.fps > 0f ? frame / clip.fps : 0f;
		eventFired = frame > clip.EventFrame;
		playing = true;
	}

	void Update()
	{
		if (!playing) return;
		tk2dSpriteAnimationClip clip = current;
		clipTime += Time.deltaTime;
		if (!eventFired && clipTime * clip.fps >= clip.EventFrame) {
			eventFired = true;
			if (AnimationEventTriggered != null) AnimationEventTriggered(this, clip, clip.EventFrame);
			if (!playing || current != clip) return;
		}
		if (clipTime < clip.Length) return;
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop) {
			clipTime = clip.Length > 0f ? clipTime % clip.Length : 0f;
			return;
		}
		playing = false;
		clipTime = clip.Length;
		if (AnimationCompleted != null) AnimationCompleted(this, clip);
	}
}
