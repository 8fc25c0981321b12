/*
 * Copies a string to the Android system clipboard through Unity's Java bridge. It fetches the
 * current activity from the UnityPlayer class and does the clipboard work on that activity's UI
 * thread.
 */
using UnityEngine;
using UnityEngine.Events;

public class Clipboard
{
    static public void copyText(string text)
    {
        AndroidJavaClass AjcUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (AjcUnity == null)
            return;
        AndroidJavaObject activity = AjcUnity.GetStatic<AndroidJavaObject>("currentActivity");
        if (activity == null)
            return;
        // The clipboard calls are queued onto the activity's UI thread; the text is captured by
        // the closure, and the clip always carries the same fixed label.
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject cm = activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
            AndroidJavaClass AjcClipData = new AndroidJavaClass("android.content.ClipData");
            AndroidJavaObject clipData = AjcClipData.CallStatic<AndroidJavaObject>("newPlainText", "simple text", text);
            cm.Call("setPrimaryClip", clipData);
        }));
    }
}
