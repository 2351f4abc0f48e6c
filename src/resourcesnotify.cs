/*
 * Schedules local reminder notifications through EasyMobile and can cancel pending ones again. Two
 * builders produce the content for a resource-collection reminder and a first-win-of-the-day
 * reminder, and collectResources and winoftheday each schedule one of them after a fixed delay.
 * The two cleanup pairs ask for the pending requests, and their callbacks cancel those whose body
 * matches the text set by the matching builder.
 */
using System;
using UnityEngine;
using EasyMobile;


public class resourcesnotify : MonoBehaviour {


    public string debugchain;

	// Create custom notification content
    NotificationContent PrepareNotificationContent()
    {
        // The body text here is also the key the resource cleanup callback compares against, so
        // the two strings must stay identical.
        return new NotificationContent()
        {
            title = "Humans vs Zombies Apocalypse",
            subtitle = "Collect the resources to generate more!",
            body = "Collect the resources to generate more!",
            categoryId = "notification.town.attack",
            smallIcon = "ic_stat_em_default",
            largeIcon = "ic_large_em_default"
        };
    }
	// Create custom notification content
    NotificationContent PrepareNotificationContentWin()
    {
        return new NotificationContent()
        {
            title = "Humans vs Zombies Apocalypse",
            subtitle = "First Win of the Day available",
            body = "First Win of the Day available",
            categoryId = "notification.town.attack",
            smallIcon = "ic_stat_em_default",
            largeIcon = "ic_large_em_default"
        };
    }
    // Clean up pending notifications
    void GetPendingLocalNotifications()
    {
        Notifications.GetPendingLocalNotifications(GetPendingLocalNotificationsCallback);
    }
    void GetPendingLocalNotificationsCallback(NotificationRequest[] pendingRequests)
    {
        foreach (NotificationRequest r in pendingRequests)
        {
            NotificationContent cnt = r.content;
            // The match is an exact string comparison on the body, so requests with any other
            // body, including the first-win reminder, stay pending.
            if (cnt.body == "Collect the resources to generate more!")
            {
                Notifications.CancelPendingLocalNotification(r.id); 
            }
        }
    }
    public void collectResources()
    {
        NotificationContent content = PrepareNotificationContent();
        // This delay is ten hours. Each call schedules another notification without cancelling
        // earlier ones.
        System.TimeSpan ts = new System.TimeSpan(10, 0, 0);
        Notifications.ScheduleLocalNotification(ts, content);
    }		
    // Clean up pending notifications
    void GetPendingLocalNotificationsWin()
    {
        Notifications.GetPendingLocalNotifications(GetPendingLocalNotificationsCallbackWin);
    }
    void GetPendingLocalNotificationsCallbackWin(NotificationRequest[] pendingRequests)
    {
        foreach (NotificationRequest r in pendingRequests)
        {
            NotificationContent cnt = r.content;
            if (cnt.body == "First Win of the Day available")
            {
                Notifications.CancelPendingLocalNotification(r.id); 
            }
        }
    }
    public void winoftheday()
    {
        NotificationContent content = PrepareNotificationContentWin();
        // This delay is twenty hours and three minutes from the time of the call.
        System.TimeSpan ts = new System.TimeSpan(20, 03, 0);
        Notifications.ScheduleLocalNotification(ts, content);
    }		
}
