/*
 * Bridges Android runtime permissions. Static calls go to a Java class through AndroidJavaClass,
 * and each answer comes back as a message to this object, which raises one of three static events.
 * Only the first instance becomes Instance and renames its object.
 */
using UnityEngine;

public class NativeActivity : MonoBehaviour {
	public static NativeActivity Instance;

	public delegate void Permission(string permission);

	public static event Permission OnPermissionGranted;
	public static event Permission OnPermissionDenied;
	public static event Permission OnPermissionDeniedForever;

	private const string UNITY_PACKAGE_NAME = "com.ralvetro.unitynative";

	void Awake(){
		if (Instance == null) {
			Instance = this;
			gameObject.name = "NativeActivity";// native side sends messages to this object name
		}
	}

	public static bool IsPermitted(AndroidPermission permission){
		AndroidJavaClass permissionClass = new AndroidJavaClass ("com.ralvetro.unitynative.Permission");
		return permissionClass.CallStatic<bool> ("hasPermission", GetPermissionString (permission));
	}

	public static void RequestPermission(AndroidPermission permission){
		AndroidJavaClass permissionClass = new AndroidJavaClass ("com.ralvetro.unitynative.Permission");
		permissionClass.CallStatic ("requestPermission", GetPermissionString (permission));
	}

	/// <summary>
	/// Prefixes the enum member's name, so a member named CAMERA gives android.permission.CAMERA;
	/// member names must therefore match the Android permission constants.
	/// </summary>
	private static string GetPermissionString(AndroidPermission permission){
		return "android.permission." + permission.ToString ();
	}

	/// <summary>
	/// The event is raised only when at least one handler is subscribed; the null check keeps an
	/// empty event from being invoked.
	/// </summary>
	void _OnPermissionGranted(string permission){
		if (OnPermissionGranted != null) {
			OnPermissionGranted (permission);
		}
	}

	void _OnPermissionDenied(string permission){
		if (OnPermissionDenied != null) {
			OnPermissionDenied (permission);
		}
	}

	void _OnPermissionDeniedForever(string permission){
		if (OnPermissionDeniedForever != null) {
			OnPermissionDeniedForever (permission);
		}
	}
}
