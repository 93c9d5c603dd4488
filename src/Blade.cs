/*
 * Plays the blade's sound whenever it is enabled and stops it once the game is over.
 */
using UnityEngine;

public class Blade : MonoBehaviour {

	public AudioSource source;
	void OnEnable(){
		SoundManager.Instance.PlaySound (source);
	}
	
	void LateUpdate () {
		if (GlobalData.isGameOver && source.isPlaying) {
			source.Stop();
		}
	}
}
