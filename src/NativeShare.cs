/*
 * Hides the upper buttons and raises the raycast blocker, then waits for the end of the frame and
 * requests a screen capture. It plays the shutter sound and spawns the flash, then restores the
 * UI. It polls once per frame until the PNG exists under persistentDataPath, then sends it through
 * an ACTION_SEND chooser started from Unity's current activity. All scene references come from the
 * ActionFap found when sharing starts.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Takes a photo of the screen without the upper buttons and hands it to Android's share sheet.
/// </summary>
public class NativeShare : MonoBehaviour {
    const string fileName = "Valerka.png";

    public void StartShare() {
        StartCoroutine(TakeAndShare(FindObjectOfType<ActionFap>()));
    }

    IEnumerator TakeAndShare(ActionFap fap) {
        fap.upButtons.SetActive(false);
        fap.raycastBlocker.SetActive(true);

        // Waiting until the end of the frame lets the frame render without the hidden buttons
        // before the capture is taken.
        yield return new WaitForEndOfFrame();

        ScreenCapture.CaptureScreenshot(fileName);
        SoundManager.Instance.PlayClip(fap.cameraShot, 1f, 1f);
        Instantiate(fap.flashlight);

        // The UI is restored right after the capture request. The file is written later, which is
        // why the loop below waits for it.
        fap.upButtons.SetActive(true);
        fap.raycastBlocker.SetActive(false);

        // CaptureScreenshot got only a file name, and this path assumes that name lands in
        // persistentDataPath.
        string path = Path.Combine(Application.persistentDataPath, fileName);
        while (!File.Exists(path)) {
            yield return null;
        }

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        AndroidJavaObject uri = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", "file://" + path);
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);
        intent.Call<AndroidJavaObject>("setType", "image/png");

        // Builds the chooser from the same Intent class object used for the action and extra
        // constants.
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, "Поделиться");
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", chooser);
    }
}
