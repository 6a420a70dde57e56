/*
 * Runs a prize wheel. A click picks a random prize and turn count, then a coroutine rotates the
 * wheel along a random animation curve to that prize's angle, shows the prize panel and grants the
 * reward. Paid and free spins are told apart by which child of SpinText is active: every spin
 * switches to the paid state, and a "free spin" prize switches back to the free one. The free path
 * also restarts the daily reward timer and the daily reminders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using InitScriptName;

public class SpinWheel : MonoBehaviour
{
    /// <summary>
    /// Prize names. Each index must match the same index in Prizes, and the strings compared in
    /// SpinTheWheel decide what is granted.
    /// </summary>
    public List<string> prize;
    public List<AnimationCurve> animationCurves;

    [HideInInspector]
    public bool spinning;

    private float anglePerItem;
    private int randomTime;
    private int itemNumber;
    public GameObject GotPrizePanel;

    public Sprite[] Prizes;
    [Space(10)]
    public GameObject SpinText;
    public GameObject CloseButton;
    public static SpinWheel instance { get; set; }

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        spinning = false;
        // This is integer division, so 8 prizes give 45 degrees and 7 give 51. An empty list
        // throws here.
        anglePerItem = 360 / prize.Count;
        // Uses UniLocalNotificationSample.instance, which that class sets in its Awake.
        StartCoroutine(UniLocalNotificationSample.instance.ScheduleDailyReward());
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void clickFreeSprial()
    {
        CloseButton.SetActive(false);
        // Child 1 being active marks the paid state. A spin then costs one gem, and with no gems
        // the spin panel closes and the gem shop opens instead.
        if (SpinText.transform.GetChild(1).gameObject.activeSelf)
        {
            if (InitScript.Gems > 0)
            {
                SpinText.SetActive(false);
                InitScript.Gems--;
                // Integer Range excludes its max, giving 1 to 3 double turns and an index from 0
                // to Count-1. For example, 2 turns and index 3 at 45 degrees per item give 1440 +
                // 135 = 1575 degrees over 10 seconds.
                randomTime = UnityEngine.Random.Range(1, 4);
                itemNumber = UnityEngine.Random.Range(0, prize.Count);
                float maxAngle = 720 * randomTime + (itemNumber * anglePerItem);
                StartCoroutine(SpinTheWheel(5 * randomTime, maxAngle));
                // Switches to the paid state, so the next click costs a gem unless a free spin is
                // won.
                SpinText.transform.GetChild(0).gameObject.SetActive(false);
                SpinText.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                GameObject.Find("Canvas").transform.Find("FreeSpinsPanel").gameObject.SetActive(false);
                AnimationManager.instance.BuyGems();
                print("--------->");
            }
        }
        else
        {
            SpinText.SetActive(false);
            StartCoroutine(UniLocalNotificationSample.instance.ScheduleDailyReward());
            // Resets the reward timer's end to now before the first-use branch below reads it.
            FindObjectOfType<RewardGettingTimer>().endtime = DateTime.Now;
            randomTime = UnityEngine.Random.Range(1, 4);
            itemNumber = UnityEngine.Random.Range(0, prize.Count);
            float maxAngle = 720 * randomTime + (itemNumber * anglePerItem);
            StartCoroutine(SpinTheWheel(5 * randomTime, maxAngle));
            SpinText.transform.GetChild(0).gameObject.SetActive(false);
            SpinText.transform.GetChild(1).gameObject.SetActive(true);
            // On the first free spin only, this starts the timer and stores its start as separate
            // date parts.
            if (PlayerPrefs.GetInt("SpinUsed") == 0)
            {
                PlayerPrefs.SetInt("SpinUsed", 1);
                FindObjectOfType<RewardGettingTimer>().StartTimer();
                PlayerPrefs.SetInt("Starting_Year", FindObjectOfType<RewardGettingTimer>().endtime.Year);
                PlayerPrefs.SetInt("Starting_Month", FindObjectOfType<RewardGettingTimer>().endtime.Month);
                PlayerPrefs.SetInt("Starting_Day", FindObjectOfType<RewardGettingTimer>().endtime.Day);
                PlayerPrefs.SetInt("Starting_Hour", FindObjectOfType<RewardGettingTimer>().endtime.Hour);
                PlayerPrefs.SetInt("Starting_Minute", FindObjectOfType<RewardGettingTimer>().endtime.Minute);
                PlayerPrefs.SetInt("Starting_Second", FindObjectOfType<RewardGettingTimer>().endtime.Second);
            }
        }
    }
    private IEnumerator SpinTheWheel(float time, float maxAngle)
    {
        // Stays true until the final angle has been set.
        spinning = true;

        float timer = 0f;
        float startAngle = transform.eulerAngles.z;
        // Makes maxAngle relative, so startAngle + maxAngle lands on the same absolute target
        // however far the wheel had already turned.
        maxAngle -= startAngle;

        int animationCurveNumber = UnityEngine.Random.Range(0, animationCurves.Count);
        Debug.Log("Animation Curve No. : " + animationCurveNumber);

        while (timer < time)
        {            
            // to calculate rotation
            float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
            // The curve is sampled at the elapsed fraction from 0 to 1. Its shape sets the easing,
            // and its value near 1 sets where the last frame leaves the wheel.
            transform.eulerAngles = new Vector3(0f, 0f, angle + startAngle);
            timer += Time.deltaTime;
            yield return 0;
        }
        // Snaps to the exact target, since the loop ends before the fraction reaches 1.
        transform.eulerAngles = new Vector3(0f, 0f, maxAngle + startAngle);
        spinning = false;
        yield return new WaitForSeconds(1f);
        CloseButton.SetActive(true);
        // show the prize is panel here 
        GotPrizePanel.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Prizes[itemNumber];
        // A free spin grants nothing else. It returns SpinText to the free state and leaves the
        // spin panel open for another spin.
        if (prize[itemNumber] == "free spin")
        {
            SpinText.SetActive(true);
            SpinText.transform.GetChild(0).gameObject.SetActive(true);
            SpinText.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            // Plays the out animation, waits half a second, then hides the panel. A prize string
            // matching none of the cases below still shows the panel but grants nothing.
            GameObject.Find("Canvas").transform.Find("FreeSpinsPanel").GetComponent<Animator>().Play("FreeSpinPanelOut");
            GotPrizePanel.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            GameObject.Find("Canvas").transform.Find("FreeSpinsPanel").gameObject.SetActive(false);

            if (prize[itemNumber] == "colorball")
            {
                InitScript.Instance.BuyBoost(BoostType.ColorBallBoost, 1, 0);
            }
            else if (prize[itemNumber] == "6 coin")
            {
                InitScript.Instance.AddGems(6);
            }
            else if (prize[itemNumber] == "Fireball")
            {
                InitScript.Instance.BuyBoost(BoostType.FireBallBoost, 1, 0);
            }
            else if (prize[itemNumber] == "10 coin")
            {
                InitScript.Instance.AddGems(10);
            }
            else if (prize[itemNumber] == "ExtraLife")
            {
                InitScript.Instance.AddLife(1);
            }
            else if (prize[itemNumber] == "5 move")
            {
                InitScript.Instance.BuyBoost(BoostType.FiveBallsBoost, 1, 0);
            }
            else if (prize[itemNumber] == "3 coin")
            {
                InitScript.Instance.AddGems(3);
            }
        }
        // Both sounds play for every prize, free spins included.
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.GotDailyReward);
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.aplauds);

    }
}
