using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo { public string languageCode; }
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);
    public class LanguageManager : MonoBehaviour
    {
        public static LanguageManager Instance => null;
        public static void SetDontDestroyOnLoad() { }
        public ChangeLanguageEventHandler OnChangeLanguage;
        public SmartCultureInfo CurrentlyLoadedCulture => null;
        public string GetTextValue(string key) => null;
        public GameObject GetPrefab(string key) => null;
        public List<SmartCultureInfo> GetSupportedLanguages() => null;
        public SmartCultureInfo GetDeviceCultureIfSupported() => null;
        public void ChangeLanguage(SmartCultureInfo cultureInfo) { }
        public void ChangeLanguage(string languageCode) { }
    }
}

namespace ArabicSupport
{
    public class ArabicFixer { public static string Fix(string str, bool showTashkeel, bool useHinduNumbers) => str; }
}

namespace SysaRia.Analytics
{
    public interface IYandexAppMetrica
    {
        void ReportEvent(string message);
        void ReportEvent(string message, IDictionary<string, object> parameters);
    }
    public class AppMetrica { public static IYandexAppMetrica Instance => null; }
}

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, notifyiconsmall }
    public static class NotificationManager
    {
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell) => 0;
        public static void CancelAll() { }
    }
}

public class MNPopup
{
    public MNPopup(string title, string message) { }
    public void AddAction(string title, Action callback) { }
    public void AddDismissListener(Action callback) { }
    public void Show() { }
}

namespace Homm3 { internal class __Placeholder { } }
namespace Ciplogic { internal class __Placeholder { } }
namespace PushNotifications.Notifications { internal class __Placeholder { } }

// "Unity Thread Helper" (Asset Store, global namespace) - judgement: third-party
namespace UnityThreading
{
    public class Task { }
    public class Dispatcher { public Task Dispatch(Action action) => null; }
}
public class UnityThreadHelper : MonoBehaviour
{
    public static void EnsureHelper() { }
    public static UnityThreading.Dispatcher Dispatcher => null;
}
