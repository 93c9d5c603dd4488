// Stand-in for the Android plugin (the device): permissions are granted when asked, and reported back to
// the object named NativeActivity; a share is logged with what it would send.
using System.Collections.Generic;
using UnityEngine;

namespace com.ralvetro.unitynative
{
    public static class Permission
    {
        static List<string> granted = new List<string>();

        public static bool hasPermission(string permission) { return granted.Contains(permission); }

        public static void requestPermission(string permission)
        {
            granted.Add(permission);
            Debug.Log("[device] granted " + permission);
            GameObject.Find("NativeActivity").SendMessage("_OnPermissionGranted", permission);
        }
    }

    public static class Share
    {
        public static void share(string title, string text, string imagePath)
        {
            Debug.Log("[share] " + title + " | " + text + (imagePath == "" ? "" : " | " + imagePath));
        }
    }
}
