// Stand-in for the Facebook SDK: Init calls back at once, app events are logged.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Debug.Log("[facebook] app activated"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            // Parameters are ignored and nothing is sent, unlike the SDK, which uploads events.
            Debug.Log("[analytics] " + logEvent + (valueToSum.HasValue ? " " + valueToSum : ""));
        }
    }
}
