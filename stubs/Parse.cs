// Stand-in for Parse's push plug-in: the host or a test delivers a push with Receive.
using System;
using System.Collections.Generic;

namespace Parse
{
	public class ParsePushNotificationEventArgs : EventArgs
	{
		public string StringPayload { get; internal set; }
	}

	public static class ParsePush
	{
		public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived;
		static void ResetStatics() { ParsePushNotificationReceived = null; }
		public static void Receive(string payload)
		{
			if (ParsePushNotificationReceived != null) ParsePushNotificationReceived(null, new ParsePushNotificationEventArgs { StringPayload = payload });
		}
	}
}
