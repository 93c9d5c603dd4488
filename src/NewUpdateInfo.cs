/*
 * Shows an update-info panel once per install. Awake hides it, and Start opens it only when the
 * stored flag is unset. Closing clears the static isOpen at once but hides the panel after 0.2
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class NewUpdateInfo:MonoBehaviour {
	public static NewUpdateInfo Instance;

	public static bool isOpen;
	public GameObject UpdateInfo;
	public GameObject UpdatePanel;

	void Awake(){
		if (Instance == null) {
			Instance = this;
		}

		UpdateInfo.SetActive(false);
	}

	void Start(){
		if (isNewUpdate ()) {
			ShowUpdateInfo ();
		}
	}

	public void ShowUpdateInfo(){
		isOpen = true;
		UpdateInfo.SetActive(true);
	}

	public void CloseUpdateInfo(){
		// Clears the flag at once; the panel hides after a short delay.
		isOpen = false;
		StartCoroutine(_CloseAll(0.2f));
	}

	IEnumerator _CloseAll(float duration){
		float t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime / duration;
			yield return null;
		}
		UpdateInfo.SetActive (false);
	}

	/// <summary>
	/// GetInt returns 0 for a missing key, so the first call writes 1 and returns true; every later
	/// call returns false, which means calling it changes state.
	/// </summary>
	public bool isNewUpdate(){
		if (PlayerPrefs.GetInt (CONSTANT.BUNDLE_VERSION) == 0) {
			PlayerPrefs.SetInt (CONSTANT.BUNDLE_VERSION, 1);
			return true;
		} else {
			return false;
		}
	}
}
