/*
 * Base asset for an achievement reported through Unity's Social API. Subclasses subscribe to a
 * counter in Initialize and unsubscribe in Deactivate, and each new count arrives through
 * OnChanged.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Game
{
	public class Achievement : ScriptableObject
	{
		[SerializeField]
		private string id;

		[SerializeField]
		private string androidId;

		[SerializeField]
		private int requirement;

		public string Id
		{
			get
			{
				// Id reads the androidId field, not id.
				return this.androidId;
			}
		}

		protected int Requirement
		{
			get
			{
				return this.requirement;
			}
		}

		public virtual void Deactivate()
		{
		}

		public virtual void Initialize()
		{
		}

		public void OnChanged(int count)
		{
			// The count must exceed the requirement. With a requirement of 10, a count of 10
			// reports nothing and 11 reports full progress.
			if (count > this.requirement)
			{
				Social.ReportProgress(this.Id, 100.0, new Action<bool>(this.OnProgressReported));
				this.Deactivate();
			}
		}

		protected void OnProgressReported(bool reported)
		{
		}
	}
}
