/*
 * Schedules local notifications as reminders to return, each titled with the localized app name.
 * CreateWorkPushes queues reminders 1, 3, 7, 14, 21 and 30 days ahead. CreateTestPushes queues the
 * same sequence seconds apart, plus a plain "test" push, so the whole schedule can be checked
 * within a few minutes. Each body comes from GetPushBody, given the two localization keys for that
 * day.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using PushNotifications;
using PushNotifications.Notifications;
using UnityEngine;

    public class ColoringPushController : PushController {
        protected override void CreateTestPushes()
        {
            // test notifications
            Debug.Log("test push created");
            string title = LanguageManager.Instance.GetTextValue("Common.AppName");
            string body = "test";
            // The first test push fires 10 seconds after creation. The rest follow at 30, 60, 90,
            // 120, 150 and 180 seconds, mirroring days 1 to 30.
            CreateLocalPush(title, body, DateTime.Now.AddSeconds(10f));

            // These are the same key pairs as in CreateWorkPushes, so test and live texts match.
            body = GetPushBody(new List<string>() { "Service.Push.Day01_var1", "Service.Push.Day01_var2" });
            CreateLocalPush(title, body, DateTime.Now.AddSeconds(30f));

            body = GetPushBody(new List<string>() { "Service.Push.Day03_var1", "Service.Push.Day03_var2" });
            CreateLocalPush(title, body, DateTime.Now.AddSeconds(60f));

            body = GetPushBody(new List<string>() { "Service.Push.Day07_var1", "Service.Push.Day07_var2" });
            CreateLocalPush(title, body, DateTime.Now.AddSeconds(90f));

            body = GetPushBody(new List<string>() { "Service.Push.Day14_var1", "Service.Push.Day14_var2" });
            CreateLocalPush(title, body, DateTime.Now.AddSeconds(120f));

            body = GetPushBody(new List<string>() { "Service.Push.Day21_var1", "Service.Push.Day21_var2" });
            CreateLocalPush(title, body, DateTime.Now.AddSeconds(150f));

            body = GetPushBody(new List<string>() { "Service.Push.Day30_var1", "Service.Push.Day30_var2" });
            CreateLocalPush(title, body, DateTime.Now.AddSeconds(180f));
        }

        protected override void CreateWorkPushes()
        {
            string title = LanguageManager.Instance.GetTextValue("Common.AppName");
            string body = string.Empty;

            body = GetPushBody(new List<string>() { "Service.Push.Day01_var1", "Service.Push.Day01_var2" });
            // Times are relative to DateTime.Now, which is the device's local clock when this
            // method runs.
            CreateLocalPush(title, body, DateTime.Now.AddDays(1));

            body = GetPushBody(new List<string>() { "Service.Push.Day03_var1", "Service.Push.Day03_var2" });
            CreateLocalPush(title, body, DateTime.Now.AddDays(3));

            body = GetPushBody(new List<string>() { "Service.Push.Day07_var1", "Service.Push.Day07_var2" });
            CreateLocalPush(title, body, DateTime.Now.AddDays(7));

            body = GetPushBody(new List<string>() { "Service.Push.Day14_var1", "Service.Push.Day14_var2" });
            CreateLocalPush(title, body, DateTime.Now.AddDays(14));

            body = GetPushBody(new List<string>() { "Service.Push.Day21_var1", "Service.Push.Day21_var2" });
            CreateLocalPush(title, body, DateTime.Now.AddDays(21));

            body = GetPushBody(new List<string>() { "Service.Push.Day30_var1", "Service.Push.Day30_var2" });
            // Adding a reminder day takes a new key pair in localization and another GetPushBody
            // and CreateLocalPush pair here. For testing, the same pair goes into
            // CreateTestPushes.
            CreateLocalPush(title, body, DateTime.Now.AddDays(30));
        }
    }
