/*
 * Counts obstacles toward the achievement: Initialize subscribes to SocialController's obstacle
 * listeners, and Deactivate, called once the requirement is passed, unsubscribes.
 */
namespace Game
{
	public class ObstacleAchievement : Achievement
	{
		public override void Deactivate()
		{
			base.Deactivate();
			Singleton<SocialController>.Instance.RemoveObstacleListener(this);
		}

		public override void Initialize()
		{
			base.Initialize();
			Singleton<SocialController>.Instance.AddObstacleListener(this);
		}
	}
}
