/*
 * Runs the game-over screen. Show takes the player and chassis from the master scene controller
 * and fills in distance and souls. It adds the run's souls to the stored currency and reports the
 * distance to the leaderboard when the local user is signed in. It then saves statistics and prefs
 * and starts a looping fade on the ride-again sprite. The press handlers leave by hiding this
 * object and activating the menu scene or the master scene. Initialize must run before Show, since
 * Show uses the GUI data it caches.
 */
using UnityEngine;
using System.Collections;
using SoomlaSocialGame;
using LibExtensions;
using Soomla;

public class GameOverMenu : Menu 
{
	[SerializeField]
	private GameOverIndex index;

	[SerializeField]
	private GameObject shareReplayButton;

	[SerializeField]
	private TextMesh distance;

	[SerializeField]
	private TextMesh soulsCollected;

	[SerializeField]
	private TextMesh totalSouls;

	[SerializeField]
	private SpriteRenderer newRecord;

	[SerializeField]
	private SpriteRenderer rideAgain;

	private MasterGUIData guiData;

	private PlayerController playerController;

	private Chassis chassis;

	#region Properties

	protected override Index Index
	{
		get
		{
			return index;
		}
	}

	#endregion

	public void Initialize()
	{
		guiData = MasterSceneController.Instance.GUIData;
	}

	private IEnumerator PlayAgainFade()
	{
		float delay = 2.0f;

		// Never ends on its own and restarts the fade every two seconds; deactivating this object,
		// as the press handlers do, stops it.
		while(true)
		{
			StartCoroutine(Utils.Fade(rideAgain.material, 0.5f, true, 0.0f));
			yield return new WaitForSeconds(delay);
		}
	}

	private void PressMenu()
	{
		SceneManager.Activate(SceneType.Menu);
		gameObject.SetActive(false);
	}

	protected override void PressRide()
	{
		gameObject.SetActive(false);
		MasterSceneController.Instance.Activate();
	}

	private void PressShareOnFacebook()
	{
		Singleton<FacebookController>.Instance.Brag(chassis.TravelledDistance);
	}

	private void PressShareReplay()
	{
	}

	protected override void PressStore()
	{
		MenuSceneController.Instance.OpenSection = MenuSectionType.Store;
		SceneManager.Activate(SceneType.Menu);
		gameObject.SetActive(false);
	}

	public void Show()
	{
		playerController = MasterSceneController.Instance.PlayerController;
		chassis = MasterSceneController.Instance.Chassis;

		int totalDistance = chassis.TravelledDistance;

		shareReplayButton.SetActive(false);

		gameObject.SetActive(true);
		StartCoroutine(PlayAgainFade());

		guiData.SetIngameVisibility(false);
		soulsCollected.text = playerController.SoulsCollected.ToString();

		VirtualCurrency vc = LocalStoreInfo.Currency;

		if(vc != null)
		{
			// Souls are given only when a currency exists; the total below is read after
			// UpdateBalances so it includes them.
			StoreInventory.GiveItem(LocalStoreInfo.Currency.ItemId, playerController.SoulsCollected);
			LocalStoreInfo.UpdateBalances();
		}

		totalSouls.text = LocalStoreInfo.CurrencyBalance.ToString();

		distance.text = totalDistance.ToString();

		if(Social.localUser.authenticated)
		{
			// The high-score check comes before the report, so the run is compared with the score
			// held before it.
			newRecord.enabled = Singleton<SocialController>.Instance.Leaderboard.IsHighScore(totalDistance);
			Singleton<SocialController>.Instance.Leaderboard.ReportScore(totalDistance);
		}

		Singleton<SocialController>.Instance.SaveStatistics();

		PlayerPrefs.Save();
	}
}
