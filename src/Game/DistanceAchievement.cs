/*
 * Counts distance toward the achievement: Initialize subscribes to SocialController's distance
 * listeners, and Deactivate, called once the requirement is passed, unsubscribes.
 */
namespace Game
{
	public class DistanceAchievement : Achievement
	{
		public override void Deactivate()
		{
			base.Deactivate();
			Singleton<SocialController>.Instance.RemoveDistanceListener(this);
		}

		public override void Initialize()
		{
			base.Initialize();
			Singleton<SocialController>.Instance.AddDistanceListener(this);
		}
	}
}
