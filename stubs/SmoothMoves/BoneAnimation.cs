// Stand-in for the SmoothMoves 2D bone animation plug-in (BoneAnimation, UserTriggerEvent, UserTriggerDelegate).
// BoneAnimation is a component that records the clips played, queued and stopped; its bones are the child objects the
// scene gives it; user triggers are raised when the host or a test calls FireUserTrigger.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	public class UserTriggerEvent
	{
		public string animationName;
		public string tag;
	}

	public class BoneAnimation : MonoBehaviour
	{
		private UserTriggerDelegate userTriggerDelegate;
		private float clipTime;

		// Lengths in seconds of the clips that end by themselves (set by the scene); other clips play until replaced or stopped.
		public Dictionary<string, float> ClipLengths = new Dictionary<string, float>();

		// The clip playing now (null when stopped), the clips waiting for it, and every clip that started, in order.
		public string CurrentClip { get; private set; }
		public List<string> Queued { get; private set; } = new List<string>();
		public List<string> Played { get; private set; } = new List<string>();

		public bool isPlaying { get { return CurrentClip != null; } }

		public bool IsPlaying(string animationName) { return CurrentClip == animationName; }

		public void Play(string animationName)
		{
			Queued.Clear();
			Begin(animationName);
		}

		// Starts when the current clip ends, or at once when nothing plays.
		public void PlayQueued(string animationName)
		{
			if (CurrentClip == null) Begin(animationName);
			else Queued.Add(animationName);
		}

		public void Stop()
		{
			CurrentClip = null;
			Queued.Clear();
		}

		public void RegisterUserTriggerDelegate(UserTriggerDelegate userTriggerDelegate) { this.userTriggerDelegate += userTriggerDelegate; }

		public void FireUserTrigger(string tag)
		{
			if (userTriggerDelegate != null) userTriggerDelegate(new UserTriggerEvent { animationName = CurrentClip, tag = tag });
		}

		private void Begin(string animationName)
		{
			CurrentClip = animationName;
			clipTime = 0;
			Played.Add(animationName);
		}

		private void Update()
		{
			float length;
			if (CurrentClip == null || !ClipLengths.TryGetValue(CurrentClip, out length)) return;
			clipTime += Time.deltaTime;
			if (clipTime < length) return;
			if (Queued.Count > 0)
			{
				string next = Queued[0];
				Queued.RemoveAt(0);
				Begin(next);
			}
			else CurrentClip = null;
		}
	}
}
