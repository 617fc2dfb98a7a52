/*
 * Offers a distance-skip booster for five seconds, shown only while the item is available and
 * hidden again by the Wait timer. A touch while the player is alive spends one booster, warps the
 * player ahead by distance at baseSpeed, stops the timer and hides the button.
 */
using UnityEngine;
using System.Collections;
using Soomla;

#pragma warning disable 168, 219
public class SkipDistanceButton : Touchable
{
    [SerializeField]
    private StoreSingleUseVG booster;
    [SerializeField]
    private int distance;

    private Chassis chassis;
    private PlayerController playerController;
    private TrackManager trackManager;

    /// <summary>
    /// Set in the inspector, with 1200 as the default, and passed to Warp with the skip distance.
    /// </summary>
    [SerializeField]
    private float baseSpeed = 1200.0f;

    public override void Activate()
    {
        if (LocalStoreInfo.IsItemAvailable(booster.ItemId))
        {
            gameObject.SetActive(true);
            Visible = true;

            StartCoroutine("Wait");
        }
        else
        {
            Visible = false;
            gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        chassis = MasterSceneController.Instance.Chassis;
        playerController = MasterSceneController.Instance.PlayerController;
        trackManager = MasterSceneController.Instance.TrackManager;
    }

    public override void Touch()
    {
        // The death check comes before the availability check, so a touch after death spends no
        // item.
        if (PlayerFlags.Dead)
        {
            return;
        }

        bool itemAvailable = LocalStoreInfo.IsItemAvailable(booster.ItemId);
        if (itemAvailable)
        {
            StoreInventory.TakeItem(booster.ItemId, 1);
            // The cached balance is decremented directly so that availability checks see the spent
            // item at once.
            LocalStoreInfo.GoodsBalances[booster.ItemId]--;

            playerController.Warp(distance, baseSpeed);

            // The timer is stopped so that it cannot hide the button a second time later.
            StopCoroutine("Wait");

            Visible = false;
            gameObject.SetActive(false);
        }
    }

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(5.0f);

        Visible = false;
        gameObject.SetActive(false);
    }
}
