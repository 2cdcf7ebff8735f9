/*
 * Schedules Android local notifications with the app icon through the notification plugin, and
 * cancels them all.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

namespace PushNotifications
{
	public sealed class AndroidPushService : IPushService
	{
		public void CreateLocalPush(
			string title, 
			string body, 
			DateTime fireTime)
		{
			// Past or current fire times are dropped; otherwise the delay is the time left until
			// firing.
			if (fireTime.CompareTo(DateTime.Now) <= 0)
			{
				return;
			}
			NotificationManager.SendWithAppIcon(
				fireTime - DateTime.Now,
				title, 
				body, 
				Color.gray, 
				NotificationIcon.notifyiconsmall);
		}
		public void CancelAllLocalNotifications()
		{
			NotificationManager.CancelAll();
		}
	}
}
