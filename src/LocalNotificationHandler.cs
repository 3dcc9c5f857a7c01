namespace GalriVo.Inverse
{
    /// <summary>
    /// Receives the data of a local notification it posted through LocalNotificationUtility.
    /// </summary>
    public interface LocalNotificationHandler
    {
        void HandleReceivedNotification(string data);
    }
}
