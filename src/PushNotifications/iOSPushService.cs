/*
 * A push service whose two methods perform no action when called.
 */
using System;

namespace PushNotifications
{
	public class iOSPushService : IPushService
	{
		public void CreateLocalPush(string title, string body, DateTime fireTime)
		{
			
		}
		public void CancelAllLocalNotifications()
		{
			
		}
	}
}
