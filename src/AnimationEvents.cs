/*
 * Swaps the two gameplay tutorial objects and plays the spike sound, but only while play continues
 * and the pool's ActiveSelfInScope check passes for the parent object.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {

	public void SwitchTutorial(){
		// If neither object is active, the else branch runs and the left one ends up shown.
		if (UIGamePlay.Instance.tutorialLeft.activeSelf) {
			UIGamePlay.Instance.tutorialLeft.SetActive(false);
			UIGamePlay.Instance.tutorialRight.SetActive(true);
		}
		else
		{
			UIGamePlay.Instance.tutorialLeft.SetActive(true);
			UIGamePlay.Instance.tutorialRight.SetActive(false);
		}
		
	}
	
	public void PlaySpikeSound(){
		if (!GlobalData.isGameOver && GameManager.Instance.platformPool.ActiveSelfInScope(transform.parent.gameObject))
			SoundManager.Instance.PlaySound(SoundManager.Instance.spike);
	}
}
