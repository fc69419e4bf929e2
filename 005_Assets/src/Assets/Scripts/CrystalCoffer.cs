/*
 * Coffer NPC that gives out the bonus crystal once when the hero interacts with it. NpcAction
 * clears the spawn index that BonusCrystalController reads. It then either offers a rewarded video
 * through an items alert, or plays the break animation and throws the diamond prefab toward
 * diamondSpwanPosition, which the controller sets from the position's DiamondPosition child. In
 * both branches the collider is disabled and the object is destroyed five seconds later.
 */
using Common.Types;
using Common.Helpers;
using Obravel.Logger;
using UnityEngine;
using System.Collections.Generic;
using Common;

public class CrystalCoffer : NPC
{
    public GameObject diamondPrefab;

    [HideInInspector]
    public Vector3 diamondSpwanPosition;

    private bool crystalTaken = false;

    protected override void Awake()
    {
        base.Awake();
        haveSpecialAction = true;
    }

    public override void NpcAction()
    {
        base.NpcAction();

        // Guards against repeated interaction during the five seconds before the object is
        // destroyed.
        if (crystalTaken) return;

        crystalTaken = true;

        AccountState.LocalSettings.BonusCrystalSpawnIndex = -1;

        // The video path needs both an ad that is ready for this placement and bit value 8 set in
        // the storage item's status.
        if (UnityAdsInitializer.IsReady("rewardedVideoZone") && ((byte)ResourcesHelper.StorageItem.Status & 8) == 8)
        {
            List<InvGameItem> items = new List<InvGameItem>();
            items.Add(InvGameItem.Create(23, 0));
            items.Add(InvGameItem.Create(-7000, 2));
            items.Add(InvGameItem.Create(22, 0));
            items.Add(InvGameItem.Create(-4000, 1));
            items.Add(InvGameItem.Create(233, 0));
            DelegateButton.ButtonAction buttonAction = () =>
            {
                UnityAdsInitializer.Show(OnWatchVideo, "rewardedVideoZone");
            };
            AlertManager.ShowItemsAlert(items,
                new DelegateButton.ButtonAction[] { buttonAction, new DelegateButton.ButtonAction(AlertManager.HideAlert) },
                Language.Get("Screens:Gift.Free"), string.Empty,
                Language.Get("Screens:Alert.WatchVideo.Message"),
                new string[]{ Language.Get("General.WatchVideo"), Language.Get("General.Cancel") }, OnClickSound.SoundType.Click, false);

        }
        else
        {
            GetComponentInChildren<Animation>().Play("break");
            LootGenerator.ThrowItem(diamondPrefab, transform.position, diamondSpwanPosition);
        }

        collider.enabled = false;
        Destroy(gameObject, 5);
    }

    //unityads callback
    private static void OnWatchVideo(bool finished)
    {
        Obravel.Logger.Log.i("OnWatchVideo {0} {1}", finished, AccountState.isHomeOrCastle);

        // The reward is requested only when the video finished and the account is in the home or
        // castle state.
        if (finished && AccountState.isHomeOrCastle)
        {
            InfoGameManager.current.InvokeRequestVideoRewive();
        }
    }
}
