using UnityEngine;
using Parse;

public class ParsePushBehaviour : MonoBehaviour
{
    void Awake()
    {
        // Each Awake adds another handler; the payload is passed to the Android helper with the
        // current Unity activity, so this works only on Android.
        ParsePush.ParsePushNotificationReceived += (sender, args) =>
        {
            AndroidJavaClass ajc = new AndroidJavaClass("com.parse.ParsePushUnityHelper");
            AndroidJavaClass ajc2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currActivity = ajc2.GetStatic<AndroidJavaObject>("currentActivity");
            ajc.CallStatic("handleParsePushNotificationReceived", currActivity, args.StringPayload);
        };
    }
}
