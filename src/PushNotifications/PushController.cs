/*
 * A push service facade that creates an Android push service once on Awake and clears pending
 * notifications at that point. Whenever the app pauses it schedules a set of reminder
 * notifications, and when the app resumes it cancels them all, so reminders are pending only while
 * the app is paused. Each reminder body is drawn at random from two localized variants.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

namespace PushNotifications
{
	public class PushController : MonoBehaviour, IPushService
	{
		private IPushService _behavior;
		private bool IsInitiated = false;

		public bool IsAvailable
		{
			get
			{
				return true;
			}
			private set
			{
				
			}
		}

		protected virtual void Awake()
		{
			Create();
		}

		public void PushRequestConfirm()
		{
			if (IsAvailable)
			{
				return;
			}
			IsAvailable = true;
			Create();
			CreatePushes();
		}

		private void Create()
		{
			// The IsInitiated flag makes this run once; later calls return without replacing the
			// service.
			if (IsInitiated || !IsAvailable)
			{
				return;
			}
			
			IsInitiated = true;
			
			_behavior = new AndroidPushService();
			// Clears notifications left scheduled from an earlier pause so that none fire while
			// the app is running.
			CancelAllLocalNotifications();
		}

		public void CreateLocalPush(string title, string body, DateTime fireTime)
		{
			// Calls made before the service exists are ignored rather than failing.
			if (_behavior == null || !IsAvailable)
			{
				return;
			}
			_behavior.CreateLocalPush(title, body, fireTime);
		}

		public void CancelAllLocalNotifications()
		{
			if (_behavior == null || !IsAvailable)
			{
				return;
			}
			_behavior.CancelAllLocalNotifications();
		}

		private void OnApplicationPause(bool isPaused)
		{
			if (!IsInitiated)
			{
				return;
			}
			// Scheduling on pause and cancelling on resume pair up, so each stay in the background
			// gets one fresh set of reminders.
			if (isPaused)
			{
				CreatePushes();
			}
			else
			{
				CancelAllLocalNotifications();
			}
		}

		private void CreatePushes()
		{
			CreateWorkPushes();
		}

		protected string GetPushBody(List<string> keys)
		{
			// Picks one key at random and returns its localized text.
			return LanguageManager.Instance.GetTextValue(keys.GetRandomItem());
		}

		/// <summary>
		/// Follows the same schedule as the work pushes, compressed into seconds (10 s to 150 s),
		/// with a literal body for the first one.
		/// </summary>
		protected virtual void CreateTestPushes()
		{
			Debug.Log("test push created");
			string testAppName = LanguageManager.Instance.GetTextValue("Common.AppName");
			string pushBody = "test";

			CreateLocalPush(testAppName, pushBody, DateTime.Now.AddSeconds(10));

			pushBody = GetPushBody(new List<string>()
			{
				"Service.Push.Day01_var1",
				"Service.Push.Day01_var2"
			});

			CreateLocalPush(testAppName, pushBody, DateTime.Now.AddSeconds(30));

			pushBody = GetPushBody(new List<string>()
			{
				"Service.Push.Day03_var1",
				"Service.Push.Day03_var2"
			});

			CreateLocalPush(testAppName, pushBody, DateTime.Now.AddSeconds(60));

			pushBody = GetPushBody(new List<string>()
			{
				"Service.Push.Day07_var1",
				"Service.Push.Day07_var2"
			});

			CreateLocalPush(testAppName, pushBody, DateTime.Now.AddSeconds(90));

			pushBody = GetPushBody(new List<string>()
			{
				"Service.Push.Day14_var1",
				"Service.Push.Day14_var2"
			});

			CreateLocalPush(testAppName, pushBody, DateTime.Now.AddSeconds(120));

			pushBody = GetPushBody(new List<string>()
			{
				"Service.Push.Day21_var1",
				"Service.Push.Day21_var2"
			});

			CreateLocalPush(testAppName, pushBody, DateTime.Now.AddSeconds(150));
		}

		protected virtual void CreateWorkPushes()
		{
			// Schedules five reminders at 1, 3, 7, 14 and 21 days from now, each titled with the
			// localized app name.
			string appName = LanguageManager.Instance.GetTextValue("Common.AppName");
			string pushBody = string.Empty;

			pushBody = GetPushBody(new List<string>()
			{
				"Service.Push.Day01_var1",
				"Service.Push.Day01_var2"
			});

			CreateLocalPush(appName, pushBody, DateTime.Now.AddDays(1));

			pushBody = GetPushBody(new List<string>()
			{
				"Service.Push.Day03_var1",
				"Service.Push.Day03_var2"
			});

			CreateLocalPush(appName, pushBody, DateTime.Now.AddDays(3));

			pushBody = GetPushBody(new List<string>()
			{
				"Service.Push.Day07_var1",
				"Service.Push.Day07_var2"
			});

			CreateLocalPush(appName, pushBody, DateTime.Now.AddDays(7));

			pushBody = GetPushBody(new List<string>()
			{				
				"Service.Push.Day14_var1",
				"Service.Push.Day14_var2"
			});

			CreateLocalPush(appName, pushBody, DateTime.Now.AddDays(14));

			pushBody = GetPushBody(new List<string>()
			{				
				"Service.Push.Day21_var1",
				"Service.Push.Day21_var2"
			});

			CreateLocalPush(appName, pushBody, DateTime.Now.AddDays(21));
		}
	}
}
