/*
 * Connects the Soomla store's events to the game's UI, ads and analytics. Start subscribes the
 * purchase handlers and initializes the store if it is not already initialized. A purchase start
 * for the two known items shows a progress bar, and the purchased, cancelled and error handlers
 * hide it before opening a localized popup. Restore handlers are attached separately, and a static
 * flag keeps them from being attached twice.
 */
using UnityEngine;
using Soomla.Store;

public class StoreEvents : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by every instance; once true, later calls to
	/// InitializeRestoreTransactionEvents add no handlers.
	/// </summary>
	private static bool isRestoreTransactionInitialized;

    // Use this for initialization
    void Start () {
		Soomla.Store.StoreEvents.OnSoomlaStoreInitialized += OnInitialized;
		Soomla.Store.StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
		Soomla.Store.StoreEvents.OnItemPurchased += OnItemPurchased;
		Soomla.Store.StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
		Soomla.Store.StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		Soomla.Store.StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
		
		// Handlers are added first so the initialization event raised here can reach
		// OnInitialized; an already initialized store is not initialized again.
		if(!SoomlaStore.Initialized) {
			SoomlaStore.Initialize(new StoreCredits());	
		}
	}
	
	 /// <summary>
	 /// Must be called for the restore progress bar and result popups to appear; repeat calls from
	 /// any instance are ignored.
	 /// </summary>
	 public void InitializeRestoreTransactionEvents()
    {
        if (!isRestoreTransactionInitialized)
        {
            isRestoreTransactionInitialized = true;
			Soomla.Store.StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
			Soomla.Store.StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
        }
    }

	/// <summary>
	/// If ".removead" is owned, the ad button is updated and the ad service and cross promotion are
	/// not started; otherwise both start. Separately, "char0" is granted once if the player lacks
	/// it.
	/// </summary>
	void OnInitialized() {
		
		if (Store.IsPurchased (".removead")) {
			UIAdButton.CheckToRemoveAd (Store.IsPurchased (".removead"));
		} else {
			AdService.Init ();
			CrossPromotion.DownloadContents (downloaded => {});
		}

		if(!Store.IsPurchased("char0")) {
			Store.Give("char0", 1);
		}
	}

	/// <summary>
	/// Only these two IDs show a progress bar; any other item's purchase starts without one.
	/// </summary>
	void OnItemPurchaseStarted(PurchasableVirtualItem pv) {
		if(pv.ID == ".removead") {
			Notification.Instance.ShowProgressBar (isShowing => {
			});
		}else if(pv.ID == ".1000rubies") {
			Notification.Instance.ShowProgressBar (isShowing => {
			});
		}
	}

	void OnItemPurchased(PurchasableVirtualItem pv, string payload) {
		
		// Hidden for every purchased item, while reporting and popups happen only for the two
		// known IDs.
		Notification.Instance.HideProgressBar();

		if(pv.ID == ".removead") {
			AnalyticsService.Report ("Ad_Remove_Purchased");
			UIAdButton.CheckToRemoveAd (Store.IsPurchased (".removead"));
			AdService.HideBannerAd ();
			Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.congratulation)), Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.removed_all_ad)), Notification.TYPE.SUCCESS, false);
		}else if(pv.ID == ".1000rubies") {
			AnalyticsService.Report ("Ruby_Purchased");
			Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.congratulation)), Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.successfully_purchased)), Notification.TYPE.SUCCESS, false);
		}
	}

	void OnCurrencyBalanceChanged(VirtualCurrency vc, int balance, int amountAdded) {
		// The event's own balance arguments are ignored; the "vc" balance is re-read from Store.
		UIPurchasePageCurrency.UpdateCurrency(Store.GetBalance("vc"));

		// The incentive service may not exist yet, so the offer check is skipped then.
		if(IncentiveService.Instance != null) {
			IncentiveService.Instance.CheckToShowOffer ();
		}
	}
	
	void OnRestoreTransactionsStarted() {
		Notification.Instance.ShowProgressBar (isShowing => {
		});
	}

	void OnMarketPurchaseCancelled(PurchasableVirtualItem pv) {
		Notification.Instance.HideProgressBar();
		Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName (()=>Messages.oops)), Localize.Instance.GetTextValue (Localize.GetMemberName (()=>Messages.there_was_a_problem_during_purchase)), Notification.TYPE.ERROR, false);
	}

	void OnRestoreTransactionsFinished(bool success) {
		// Closes the bar shown by OnRestoreTransactionsStarted before choosing the success or
		// error popup.
		Notification.Instance.HideProgressBar();

			if (success) {
				Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName (()=>Messages.congratulation)), Localize.Instance.GetTextValue (Localize.GetMemberName (()=>Messages.restored_all_items)), Notification.TYPE.SUCCESS, false);
			} else {
				Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName (()=>Messages.oops)), Localize.Instance.GetTextValue (Localize.GetMemberName (()=>Messages.there_was_a_problem_during_restore_purchase)), Notification.TYPE.ERROR, false);
			}
	}

	void OnUnexpectedStoreError(int error) {
		// The error code is not used; the user sees the same message as for a cancelled purchase.
		Notification.Instance.HideProgressBar();
		Notification.Instance.OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName (()=>Messages.oops)), Localize.Instance.GetTextValue (Localize.GetMemberName (()=>Messages.there_was_a_problem_during_purchase)), Notification.TYPE.ERROR, false);
	}
}
