/*
 * Registers the app for alert, badge and sound notifications and for remote notifications when the
 * component starts, then logs in debug builds whatever the notification service reports back. The
 * five service events are subscribed in OnEnable and unsubscribed in OnDisable, so the callbacks
 * run only while the component is enabled. The registration result arrives later through
 * DidFinishRegisterForRemoteNotificationEvent, with either a device token or an error string. A
 * helper builds a cross-platform local notification with placeholder text, per-platform settings
 * and a user-info dictionary, set to fire a given number of seconds from now.
 */
using UnityEngine;
using System.Collections;
using VoxelBusters.NativePlugins;
using System.Collections.Generic;

public class PushNotification : MonoBehaviour 
{
	private void Start ()
	{
		// The three types are bit flags combined with |, so one call registers all of them, and
		// this happens before the remote registration request.
		NPBinding.NotificationService.RegisterNotificationTypes (NotificationType.Alert | NotificationType.Badge | NotificationType.Sound);
		NPBinding.NotificationService.RegisterForRemoteNotifications ();
	}
	
	
	/*==========================*
	 * NOTIFICATION LISTENERS 	*/
	#region Notification Listeners

	private void OnEnable ()
	{
		// These events are reached through the type name, so they are static; each += needs the
		// matching -= in OnDisable or a disabled or destroyed component stays subscribed.
		NotificationService.DidFinishRegisterForRemoteNotificationEvent 		+= DidFinishRegisterForRemoteNotificationEvent;
		NotificationService.DidLaunchWithLocalNotificationEvent				 	+= DidLaunchWithLocalNotificationEvent;
		NotificationService.DidLaunchWithRemoteNotificationEvent				+= DidLaunchWithRemoteNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent					+= DidReceiveLocalNotificationEvent;
		NotificationService.DidReceiveRemoteNotificationEvent					+= DidReceiveRemoteNotificationEvent;
	}
	
	private void OnDisable ()
	{
		NotificationService.DidFinishRegisterForRemoteNotificationEvent 		-= DidFinishRegisterForRemoteNotificationEvent;
		NotificationService.DidLaunchWithLocalNotificationEvent					-= DidLaunchWithLocalNotificationEvent;
		NotificationService.DidLaunchWithRemoteNotificationEvent				-= DidLaunchWithRemoteNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent					-= DidReceiveLocalNotificationEvent;
		NotificationService.DidReceiveRemoteNotificationEvent					-= DidReceiveRemoteNotificationEvent;
	}
	
	#endregion
	
	
	/*==========================*
	 * UTILITY					*/
	#region Utility Methods
	
	CrossPlatformNotification CreateNotification (long _fireAfterSec, eNotificationRepeatInterval _repeatInterval)
	{
		// Create notification
		IDictionary userInfo						= new Dictionary<string, string>();
		userInfo["data"]							= "add what is required";
		
		CrossPlatformNotification.iOSSpecificProperties 	_iOSSpecificProperties		= new CrossPlatformNotification.iOSSpecificProperties();
		_iOSSpecificProperties.HasAction			= true;
		_iOSSpecificProperties.AlertAction			= "alert action";
		
		CrossPlatformNotification.AndroidSpecificProperties _androidProperties			= new CrossPlatformNotification.AndroidSpecificProperties();
		_androidProperties.ContentTitle				= "content title";
		_androidProperties.TickerText				= "ticker ticks over here";
		_androidProperties.LargeIcon				= "NativePlugins.png";
		
		
		return new CrossPlatformNotification()
		{
			AlertBody								= "alert body",
			FireDate								= System.DateTime.Now.AddSeconds (_fireAfterSec),
			RepeatInterval							= _repeatInterval,
			UserInfo								= userInfo,
			iOSProperties							= _iOSSpecificProperties,
			AndroidProperties						= _androidProperties
		};
	}
	
	#endregion
	
	
	
	/*==========================*
	 * CALLBACKS                *
	 *==========================*/	
	
	private void DidFinishRegisterForRemoteNotificationEvent (string _deviceToken, string _error)
	{
		print("running once");
		
		// A null or empty _error means registration succeeded and _deviceToken is logged;
		// otherwise only the error text is logged.
		if(string.IsNullOrEmpty(_error))
		{
		
			if(Debug.isDebugBuild)
				Debug.Log("Device Token : " + _deviceToken);
		}
		else
		{
			if(Debug.isDebugBuild)
				Debug.Log("Error in registering for remote notifications : " + _error);
		}
	}
	
	/// <summary>
	/// Each of the four notification handlers only logs the notification's string form, and only in
	/// debug builds.
	/// </summary>
	private void DidLaunchWithLocalNotificationEvent (CrossPlatformNotification _notification)
	{
		if(Debug.isDebugBuild)
			Debug.Log("Received DidLaunchWithLocalNotificationEvent : " + _notification.ToString());
	}
	
	private void DidLaunchWithRemoteNotificationEvent (CrossPlatformNotification _notification)
	{
		if(Debug.isDebugBuild)
			Debug.Log("Received DidLaunchWithRemoteNotificationEvent : " + _notification.ToString());
	}
	
	private void DidReceiveLocalNotificationEvent (CrossPlatformNotification _notification)
	{
		if(Debug.isDebugBuild)
			Debug.Log("Received DidReceiveLocalNotificationEvent : " + _notification.ToString());
	}
	
	private void DidReceiveRemoteNotificationEvent (CrossPlatformNotification _notification)
	{
		if(Debug.isDebugBuild)
			Debug.Log("Received DidReceiveRemoteNotificationEvent : " + _notification.ToString());
	}
}
