/*
 * Hides the remove-ads button after a purchase; with no instance, or with nothing purchased,
 * nothing changes.
 */
using UnityEngine;

public class UIAdButton : MonoBehaviour {

	public static UIAdButton Instance;
	public GameObject removeButton;
	void Awake() {
		if(Instance == null)
		{
			Instance = this;
		}
	}
	
	public static void CheckToRemoveAd(bool isPurchased){
		if (Instance != null) {
			if(isPurchased)
				Instance.removeButton.SetActive(false);
		}
	}
}
