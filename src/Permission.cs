using System.Collections;
using UnityEngine;

/// <summary>
/// Shares the game with a screenshot, which needs the storage permission; asks for it first when it is
/// missing, and shares without the screenshot when it is denied.
/// </summary>
public class Permission : MonoBehaviour
{
    public static Permission Instance;

    private const string SCREENSHOT_NAME = "screenshot.png";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void OnEnable()
    {
        NativeActivity.OnPermissionGranted += OnPermissionGranted;
        NativeActivity.OnPermissionDenied += OnPermissionDenied;
    }

    void OnDisable()
    {
        NativeActivity.OnPermissionGranted -= OnPermissionGranted;
        NativeActivity.OnPermissionDenied -= OnPermissionDenied;
    }

    public void AskWritePermission()
    {
        if (NativeActivity.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            StartCoroutine(Sharing(true));
        }
        else
        {
            NativeActivity.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
        }
    }

    void OnPermissionGranted(string permission)
    {
        StartCoroutine(Sharing(true));
    }

    void OnPermissionDenied(string permission)
    {
        StartCoroutine(Sharing(false));
    }

    /// <summary>
    /// The screenshot is written at the end of the frame, so the share waits one frame for it.
    /// </summary>
    IEnumerator Sharing(bool withScreenshot)
    {
        string imagePath = string.Empty;
        if (withScreenshot)
        {
            ScreenCapture.CaptureScreenshot(SCREENSHOT_NAME);
            imagePath = Application.persistentDataPath + "/" + SCREENSHOT_NAME;
            yield return null;
        }

        AndroidJavaClass share = new AndroidJavaClass("com.ralvetro.unitynative.Share");
        share.CallStatic("share", Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.shared_title)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.download_this_amazing_game)), imagePath);
    }
}
