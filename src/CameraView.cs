/*
 * Eases the camera toward its target's y and z with x kept at zero, and stops following once the
 * game is over.
 */
using UnityEngine;

public class CameraView : MonoBehaviour {

	public static CameraView Instance;
	public static Camera mainCamera;
	public Transform target;
	public GameObject camParent;
	
	void Awake () {
		if(Instance == null)
		{
			Instance = this;
			mainCamera = Camera.main;
		}
	}

	// Update is called once per frame
	void Update () {
		Vector3 pos = target.position;
		pos.x = 0;
		if (!GlobalData.isGameOver)
			transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime/0.2f);
	}
}
