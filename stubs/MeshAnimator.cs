// Stand-in for FSG's MeshAnimator: a small working replacement. Its clips (name, frames, frame
// rate) are set in the inspector; Play starts a clip, PlayQueued plays one once the current clip
// ends, and currentFrame advances with time (a clip with nothing queued after it loops).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FSG.MeshAnimator
{
	public class MeshAnimation
	{
		public string name = "";
		public int totalFrames = 30;
		public float frameRate = 30f;
	}

	public class MeshAnimator : MonoBehaviour
	{
		public MeshAnimation[] animations = new MeshAnimation[0];
		public MeshAnimation currentAnimation;
		public int currentFrame;
		public List<string> queuedAnimations = new List<string>();
		float clipTime;

		public void Play(int index)
		{
			if (index < 0 || index >= animations.Length) { Debug.LogError(name + ": no clip at index " + index); return; }
			Begin(animations[index]);
		}

		public void Play(string animationName)
		{
			MeshAnimation clip = Array.Find(animations, a => a.name == animationName);
			if (clip == null) { Debug.LogError(name + ": no clip named " + animationName); return; }
			Begin(clip);
		}

		void Begin(MeshAnimation clip)
		{
			queuedAnimations.Clear();
			Switch(clip);
		}

		void Switch(MeshAnimation clip)
		{
			currentAnimation = clip;
			clipTime = 0f;
			currentFrame = 0;
			Debug.Log("[MeshAnimator] " + name + " plays " + clip.name);
		}

		/// <summary>Queues the clip once: a name already last in line (or playing, with nothing queued) is not added again.</summary>
		public void PlayQueued(string animationName)
		{
			if (currentAnimation == null) { Play(animationName); return; }
			string last = queuedAnimations.Count > 0 ? queuedAnimations[queuedAnimations.Count - 1] : currentAnimation.name;
			if (last != animationName) queuedAnimations.Add(animationName);
		}

		void Update()
		{
			if (currentAnimation == null) return;
			clipTime += Time.deltaTime;
			int frames = Math.Max(1, currentAnimation.totalFrames);
			int frame = (int)(clipTime * currentAnimation.frameRate);
			if (frame >= frames && queuedAnimations.Count > 0)
			{
				MeshAnimation next = Array.Find(animations, a => a.name == queuedAnimations[0]);
				queuedAnimations.RemoveAt(0);
				if (next != null) { Switch(next); return; }
			}
			currentFrame = frame % frames;
		}
	}
}
