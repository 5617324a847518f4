// Stand-in for the VoxelBusters native plug-in's notification service: it keeps what it is told and
// raises its events when the host or a test asks (Register, Receive, Launch).
using System;
using System.Collections;

namespace VoxelBusters.NativePlugins
{
	[Flags] public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }
	public enum eNotificationRepeatInterval { NONE, MINUTE, HOUR, DAY, WEEK, MONTH, YEAR }
	public enum ePlayVideoFinishReason { PLAYBACK_ENDED, PLAYBACK_ERROR, USER_EXITED }

	public class CrossPlatformNotification
	{
		public class iOSSpecificProperties { public bool HasAction; public string AlertAction; }
		public class AndroidSpecificProperties { public string ContentTitle, TickerText, LargeIcon; }
		public string AlertBody;
		public DateTime FireDate;
		public eNotificationRepeatInterval RepeatInterval;
		public IDictionary UserInfo;
		public iOSSpecificProperties iOSProperties;
		public AndroidSpecificProperties AndroidProperties;
		public override string ToString() { return "[CrossPlatformNotification: AlertBody=" + AlertBody + "]"; }
	}

	public class NotificationService
	{
		public delegate void RegisterForRemoteNotificationCompletion(string _deviceToken, string _error);
		public delegate void ReceivedNotificationResponse(CrossPlatformNotification _notification);
		public static event RegisterForRemoteNotificationCompletion DidFinishRegisterForRemoteNotificationEvent;
		public static event ReceivedNotificationResponse DidLaunchWithLocalNotificationEvent, DidLaunchWithRemoteNotificationEvent, DidReceiveLocalNotificationEvent, DidReceiveRemoteNotificationEvent;
		public NotificationType registeredTypes;
		public bool remoteRequested;

		public void RegisterNotificationTypes(NotificationType types) { registeredTypes = types; }
		/// <summary>
		/// Only records the request, and no registration event follows unless Register is called,
		/// whereas the plug-in asks the platform and later raises
		/// DidFinishRegisterForRemoteNotificationEvent.
		/// </summary>
		public void RegisterForRemoteNotifications() { remoteRequested = true; }

		// The device's answers.
		public void Register(string token, string error) { if (DidFinishRegisterForRemoteNotificationEvent != null) DidFinishRegisterForRemoteNotificationEvent(token, error); }
		public void Receive(CrossPlatformNotification n, bool remote) { Raise(remote ? DidReceiveRemoteNotificationEvent : DidReceiveLocalNotificationEvent, n); }
		public void Launch(CrossPlatformNotification n, bool remote) { Raise(remote ? DidLaunchWithRemoteNotificationEvent : DidLaunchWithLocalNotificationEvent, n); }
		static void Raise(ReceivedNotificationResponse e, CrossPlatformNotification n) { if (e != null) e(n); }
		static void ResetStatics()
		{
			DidFinishRegisterForRemoteNotificationEvent = null;
			DidLaunchWithLocalNotificationEvent = DidLaunchWithRemoteNotificationEvent = DidReceiveLocalNotificationEvent = DidReceiveRemoteNotificationEvent = null;
			NPBinding.NotificationService = new NotificationService();
		}
	}

	public static class NPBinding
	{
		public static NotificationService NotificationService = new NotificationService();
	}
}
