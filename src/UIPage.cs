/*
 * Relays page lifecycle to the page's own scripts by message; if none handles OnUIDisabling,
 * isFinished is never called.
 */
using UnityEngine;
using System;

public class UIPage : MonoBehaviour {

	void Start () {
		SendMessage("OnUIEnable",SendMessageOptions.DontRequireReceiver);
	}

	public void Hide(System.Action<bool> isFinished = null){
		SendMessage("OnUIDisabling", isFinished, SendMessageOptions.DontRequireReceiver);
	}
}
