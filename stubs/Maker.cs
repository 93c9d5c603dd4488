// Stand-in for the maker's own libraries: CrossPromotion (house ads; no server here, so its contents are
// its own thumbnail) and the push-notification service (no pushes arrive, so its pop-up only closes).
using UnityEngine;

public static class CrossPromotion
{
    static bool downloaded, shown;

    public static void DownloadContents(System.Action<bool> isDownloaded)
    {
        downloaded = true;
        isDownloaded(true);
    }

    public static bool IsToShowThumbnail() { return downloaded && !shown; }

    public static void ShowThumbnail()
    {
        shown = true;
        Debug.Log("[promo] thumbnail shown");
    }

    public static void CloseThumbnail()
    {
        if (shown) Debug.Log("[promo] thumbnail closed");
        shown = false;
    }
}

namespace com.ralvetro.services.PushNotificationService
{
    public class PushNotification : MonoBehaviour
    {
        public static PushNotification Instance;
        public static bool isNotificationPopUpOpen;

        void Awake()
        {
            if (Instance == null) Instance = this;
        }

        public void HideNotification() { isNotificationPopUpOpen = false; }
    }
}
