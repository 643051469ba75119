// Stand-in for the OneSignal push SDK: set up with StartInit(..).HandleNotificationOpened(..).EndInit(); once set up
// without needing the user's consent, DeliverOpenedNotification hands an opened notification to the handler, as a
// tap on the device does.
using UnityEngine;

public class OSNotificationPayload
{
    public string body;
}

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
}

public static class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    static bool requiresUserPrivacyConsent;
    static NotificationOpened openedHandler;

    public class UnityBuilder
    {
        NotificationOpened handler;

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            handler = inNotificationOpenedDelegate;
            return this;
        }

        /// <summary>
        /// Without consent given, a set-up that requires it stays waiting and nothing is delivered.
        /// </summary>
        public void EndInit()
        {
            openedHandler = requiresUserPrivacyConsent ? null : handler;
            Debug.Log(openedHandler == null ? "OneSignal waits for the user's consent" : "OneSignal initialised");
        }
    }

    public static void SetRequiresUserPrivacyConsent(bool required) { requiresUserPrivacyConsent = required; }

    public static UnityBuilder StartInit(string appId) { return new UnityBuilder(); }

    public static void DeliverOpenedNotification(string body)
    {
        if (openedHandler != null)
            openedHandler(new OSNotificationOpenedResult { notification = new OSNotification { payload = new OSNotificationPayload { body = body } } });
    }
}
