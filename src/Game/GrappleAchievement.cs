/*
 * Counts grapples toward the achievement: Initialize subscribes to SocialController's grapple
 * listeners, and Deactivate, called once the requirement is passed, unsubscribes.
 */
namespace Game
{
	public class GrappleAchievement : Achievement
	{
		public override void Deactivate()
		{
			base.Deactivate();
			Singleton<SocialController>.Instance.RemoveGrappleListener(this);
		}

		public override void Initialize()
		{
			base.Initialize();
			Singleton<SocialController>.Instance.AddGrappleListener(this);
		}
	}
}
