namespace PushNotifications
{
    /// <summary>
    /// Decides whether the push request popup should be shown now.
    /// </summary>
    public interface IPushRequestChecker
    {
        bool CheckPushRequest();
    }
}
