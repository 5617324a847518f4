using UnityEngine;
using Parse;

public class ParsePushBehaviour : MonoBehaviour
{
    System.EventHandler<ParsePushNotificationEventArgs> handler;

    void Awake()
    {
        // The handler lives as long as this component; the payload is passed to the Android
        // helper with the current Unity activity, so this works only on Android.
        ParsePush.ParsePushNotificationReceived += handler = (sender, args) =>
        {
            AndroidJavaClass pushHelper = new AndroidJavaClass("com.parse.ParsePushUnityHelper");
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            pushHelper.CallStatic("handleParsePushNotificationReceived", currActivity, args.StringPayload);
        };
    }

    void OnDestroy()
    {
        ParsePush.ParsePushNotificationReceived -= handler;
    }
}
