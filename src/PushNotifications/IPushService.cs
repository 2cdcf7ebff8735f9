using System;

namespace PushNotifications
{
    /// <summary>
    /// Local notifications of the platform.
    /// </summary>
    public interface IPushService
    {
        void CreateLocalPush(string title, string body, DateTime fireTime);
        void CancelAllLocalNotifications();
    }
}
