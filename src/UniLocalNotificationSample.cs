/*
 * Schedules local Android notifications. Awake publishes the instance, cancels all pending
 * notifications and queues 100 return reminders. ScheduleDailyReward, started by SpinWheel, queues
 * 100 daily-reward reminders. Both coroutines send one notification per frame.
 */
using Assets.SimpleAndroidNotifications;
using System.Collections;
using UnityEngine;

public class UniLocalNotificationSample : MonoBehaviour
{
    public static UniLocalNotificationSample instance { get; set; }

    private void Awake()
    {
        instance = this;
        print("loacl notifiactions==========>");
        NotificationManager.CancelAll();
        StartCoroutine(ScheduleNormal());
    }
    IEnumerator ScheduleNormal()
    {
        int timeDelay = 0;
        for (int i = 1; i <= 100; i++)
        {
            // 259200 s is three days, so reminders fall every three days, up to 300 days out.
            timeDelay += 259200;
            NotificationManager.SendWithAppIcon(
              System.TimeSpan.FromSeconds(timeDelay),
              " " + Application.productName,
              "It's been so long since you have played " + Application.productName + " Tap here to play now ",
              new Color(0, 0.6f, 1),
              NotificationIcon.Event
            );
            // Waiting a frame after each send spreads the 100 sends over 100 frames.
            yield return new WaitForEndOfFrame();
        }
    }
    // The id of each day's reward reminder, so scheduling again replaces it.
    private readonly int[] dailyRewardIds = new int[101];
    /// <summary>
    /// Schedules 100 reminders, one every day (86400 s), covering 100 days, in place of those
    /// scheduled before.
    /// </summary>
    public IEnumerator ScheduleDailyReward()
    {
        print("=================>  daily reward");
        int timeDelay = 0;
        // Slot 0 of dailyRewardIds is never used; slots 1 to 100 hold days 1 to 100.
        for (int i = 1; i <= 100; i++)
        {
            timeDelay += 86400;
            NotificationManager.Cancel(dailyRewardIds[i]);
            dailyRewardIds[i] = NotificationManager.SendWithAppIcon(
              System.TimeSpan.FromSeconds(timeDelay),
              " " + Application.productName,
               "Daily Rewared is filled " + Application.productName + " Tap here to play now ",
              new Color(0, 0.6f, 1),
              NotificationIcon.Event
            );
            yield return new WaitForEndOfFrame();
        }
    }
}
