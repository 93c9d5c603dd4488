/*
 * Each frame, spins the assigned transform in world space about a fixed axis, scaled by 100 and by
 * frame time.
 */
using UnityEngine;

public class CharacterRotation : MonoBehaviour {

	public static CharacterRotation Instance;
	public Transform characterTransform;

	void Awake(){
		if (Instance == null) {
			Instance = this;
		}
	}

	void Update () {
		if (characterTransform != null) {
			characterTransform.Rotate (PV.UP * 100 * Time.deltaTime, Space.World);
		}
	}
}
