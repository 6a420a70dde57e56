using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Gives the free spin back once a day has passed since the start time that SpinWheel saves.
/// </summary>
public class RewardGettingTimer : MonoBehaviour
{
    public DateTime endtime;

    public void StartTimer()
    {
        StartCoroutine(WaitForFreeSpin());
    }

    IEnumerator WaitForFreeSpin()
    {
        // SpinWheel saves the start time right after this call, so it is read after each wait.
        do
        {
            yield return new WaitForSeconds(1);
        }
        while (DateTime.Now - new DateTime(PlayerPrefs.GetInt("Starting_Year"), PlayerPrefs.GetInt("Starting_Month"),
            PlayerPrefs.GetInt("Starting_Day"), PlayerPrefs.GetInt("Starting_Hour"), PlayerPrefs.GetInt("Starting_Minute"),
            PlayerPrefs.GetInt("Starting_Second")) < TimeSpan.FromDays(1));
        SpinWheel.instance.SpinText.transform.GetChild(0).gameObject.SetActive(true);
        SpinWheel.instance.SpinText.transform.GetChild(1).gameObject.SetActive(false);
        PlayerPrefs.SetInt("SpinUsed", 0);
    }
}
