/*
 * Drives the menu and map scene UI from one MonoBehaviour. Start checks Firebase dependencies and
 * sets up scene-specific audio and the helicopter intro, Update maps Escape to the exit panels,
 * and public methods open panels, run the loading bar, handle rating emojis and open store pages.
 * Several panels are shown through Setobjects, which hides a fixed set of map-scene panels before
 * activating one. The rewarded-video flow goes from ClickOnGetCoin or TryAgain to
 * checkInternetConnection, then to WaitForVideo, which polls the ad script's RewardedAds_flag
 * until a video is ready.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class CanvasManager : MonoBehaviour
{
    /// <summary>
    /// Its RectTransform offsets are shifted right 5 units per LoadingIncrease step until
    /// offsetMin.x reaches 0.
    /// </summary>
    public GameObject LoadingIncreaser;
    public GameObject SettingBut;

    /// <summary>
    /// Handle of the most recently started LoadingIncrease step; stopping it is what ends the step
    /// chain.
    /// </summary>
    private Coroutine lastRoutine = null;
    /// <summary>
    /// True means the next SettingButton press plays the push animation; each press flips it.
    /// </summary>
    private bool SettingSTS = true;
    /// <summary>
    /// Both are looked up by name under "Canvas" only when the map scene starts; in other scenes
    /// they stay unassigned.
    /// </summary>
    private GameObject FreeSpinPanel, GotReward;
    public GameObject ExitPanel;
    public Text RewardeVideoAvailableText;
    public GameObject RewardedVideoAdsPanel;
    public Button WatchRewardedAdsBtn;
    public Button TryAgainAdsBtn;
    public Text RewardedVideoAdsPanel_TOP_text;
    /// <summary>
    /// Set to "getcoin" or "tryagain" by whichever of ClickOnGetCoin or TryAgain ran last.
    /// </summary>
    string tryagain;

    /// <summary>
    /// Assigned in Start, so code that reads it before this object's Start has run does not see
    /// this instance.
    /// </summary>
    public static CanvasManager instance { get; set; }
    void Start()
    {

        instance = this;


        // The continuation runs on the main thread, where PlayerPrefs may be called; the result is
        // kept as "FireBase_Avail" (1 or 0).
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                PlayerPrefs.SetInt("FireBase_Avail", 1);
                print("Firebase Available ------ > avail ");
            }
            else
            {
                print("Firebase not Available ------ > not avail");
                PlayerPrefs.SetInt("FireBase_Avail", 0);
                UnityEngine.Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                // Firebase Unity SDK is not safe to use here.
            }
        }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());


        // On the first map visit the logo rides the helicopter intro; the GamePlayFIrstTime flag
        // is set to 1, so every later visit takes the else branch instead.
        if (Application.loadedLevelName == "map")
        {
            GameObject MyLogo = GameObject.Find("MyLogo");
            GameObject helicopter = GameObject.Find("Helicopter");
            if (PlayerPrefs.GetInt("GamePlayFIrstTime", 0) == 0)
            {
                MyLogo.GetComponent<SpriteRenderer>().sortingOrder = 10;
                MyLogo.transform.parent = helicopter.transform;
                PlayerPrefs.SetInt("GamePlayFIrstTime", 1);
                // Set after reparenting so the offset of (0, -2, 0) is relative to the helicopter.
                MyLogo.transform.localPosition = new Vector3(0, -2, 0);
					helicopter.GetComponent<Animator>().Play("HeliCopterGameStartAnim", -1, 0);
					// After 3.5 s Mylogonull detaches the logo and enables its script.
					StartCoroutine(Mylogonull(MyLogo));

            }
            else
            {
                GameObject.Find("MyLogo").GetComponent<MyLogoChangeScript>().enabled = true;
                helicopter.transform.parent = GameObject.Find("Main Camera").transform;
					helicopter.GetComponent<Animator>().Play("HelicopterMapAnim", -1, 0);
            }
            FreeSpinPanel = GameObject.Find("Canvas").transform.Find("FreeSpinsPanel").gameObject;
            GotReward = GameObject.Find("Canvas").transform.Find("GotReward").gameObject;

            // The "sound" preference defaults to 1, so the helicopter sound plays unless the
            // player turned sound off.
            if(PlayerPrefs.GetInt("sound",1) == 1)
            {
                SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.helicopter);
            }
        }
        if (Application.loadedLevelName == "menu")
        {
            // Music plays at 0.4 volume and sound effects at 1 when their preferences are 1 (the
            // default); otherwise both are muted.
            if(PlayerPrefs.GetInt("music",1) == 1)
            {
                print("musicon");
                GameObject.Find("Music").GetComponent<AudioSource>().volume = 0.4f;
            }
            else
            {
                print("musicoff");
                GameObject.Find("Music").GetComponent<AudioSource>().volume = 0;
            }
			if(PlayerPrefs.GetInt("sound",1) == 1)
			{
				print("soundon");
				SoundBase.Instance.GetComponent<AudioSource>().volume = 1;
			}
			else
			{
				print("sound0ff");
				SoundBase.Instance.GetComponent<AudioSource>().volume = 0;
			}	
        }
    }
	private IEnumerator Mylogonull(GameObject game)
	{
		yield return new WaitForSeconds(3.5f);
		game.transform.parent = null;
		game.GetComponent<MyLogoChangeScript>().enabled = true;

	}

    // Update is called once per frame
    void Update()
    {
		if (Application.loadedLevelName == "menu")
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape toggles the exit panel only while this object's third child is inactive.
                if (transform.GetChild(2).gameObject.activeSelf == false)
                {
                    if (ExitPanel.activeSelf == false)
                    {
                        ExitPanel.SetActive(true);
                    }
                    else
                    {
                        ExitPanel.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // Escape is ignored while the free-spin panel is open; opening goes through Setobjects
            // so other map panels are hidden first.
            if (Input.GetKeyDown(KeyCode.Escape) && FreeSpinPanel.activeSelf == false)
            {
                if (ExitPanel.activeSelf == false)
                {
                    Setobjects(Exitpanel);
                }
                else
                {
                    ExitPanel.SetActive(false);
                }
            }
        }
    }


    public void SettingButton()
    {
        if (SettingSTS == true)
        {
            SettingBut.GetComponent<Animator>().Play("SettingPushButton", -1, 0);
            SettingSTS = false;
        }
        else
        {
            SettingBut.GetComponent<Animator>().Play("SettingCloseButton", -1, 0);
            SettingSTS = true;
        }
    }

    public void play(GameObject game)
    {
        game.GetComponent<Image>().enabled = false;
        // Activates the Canvas's third child before the bar animation starts.
        GameObject.Find("Canvas").transform.GetChild(2).gameObject.SetActive(true);
        float left = LoadingIncreaser.GetComponent<RectTransform>().offsetMin.x;
        float Right = LoadingIncreaser.GetComponent<RectTransform>().offsetMax.x;

        lastRoutine = StartCoroutine(LoadingIncrease(left, Right));
    }


    /// <summary>
    /// Each step waits 0.01 s, shifts both offsets right by 5 with y forced to 0, and starts the
    /// next step. For example, offsetMin.x at -500 reaches 0 after 100 steps, which takes at least
    /// 100 frames.
    /// </summary>
    private IEnumerator LoadingIncrease(float left, float Right)
    {
        yield return new WaitForSeconds(0.01f);
        GameObject.Find("Canvas").transform.GetChild(2).gameObject.SetActive(true);
        left += 5;
        Right += 5;
        LoadingIncreaser.GetComponent<RectTransform>().offsetMin = new Vector2(left, 0);
        LoadingIncreaser.GetComponent<RectTransform>().offsetMax = new Vector2(Right, 0);
        lastRoutine = StartCoroutine(LoadingIncrease(left, Right));
        // The next step was already started above, so stopping lastRoutine here ends the chain
        // after the bar is pinned at zero.
        if (LoadingIncreaser.GetComponent<RectTransform>().offsetMin.x >= 0)
        {
            LoadingIncreaser.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            LoadingIncreaser.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            StopCoroutine(lastRoutine);
        }
    }

    public void freespin()
    {
        
        // Setobjects hides the panels, then the found FreeSpinPanel is shown with its second child
        // and animator turned on.
        Setobjects(FreeSpinPanel);
        FreeSpinPanel.transform.GetChild(1).gameObject.SetActive(true);
        FreeSpinPanel.GetComponent<Animator>().enabled = true;
    }

    IEnumerator closeRewardPanel()
    {
        yield return new WaitForSeconds(0.5f);
        FreeSpinPanel.SetActive(false);
    }

    public void setFalseObjectPanels(GameObject game)
    {
        game.SetActive(false);
    }



    /// <summary>
    /// A loaded rewarded video is shown at once; otherwise both buttons are hidden by zero scale
    /// and a connectivity check decides what to offer.
    /// </summary>
    public void ClickOnGetCoin()
    {
        if (GoogleMobileAdsDemoScript.instance.rewardBasedVideo.IsLoaded())
        {
            GoogleMobileAdsDemoScript.instance.ShowRewardBasedVideo(0);
        }
        else
        {
            RewardeVideoAvailableText.text = "No video ads available right now!\n";
            WatchRewardedAdsBtn.GetComponent<RectTransform>().transform.localScale = new Vector3(0, 0, 0);
            TryAgainAdsBtn.GetComponent<RectTransform>().transform.localScale = new Vector3(0, 0, 0);
            RewardeVideoAvailableText.gameObject.transform.GetChild(0).GetComponent<Text>().text = "please wait.";
            StartCoroutine(checkInternetConnection());
        }
        tryagain = "getcoin";
    }


    /// <summary>
    /// Unlike ClickOnGetCoin, both buttons are hidden in either branch.
    /// </summary>
    public void TryAgain()
    {
        if (GoogleMobileAdsDemoScript.instance.rewardBasedVideo.IsLoaded())
        {
            GoogleMobileAdsDemoScript.instance.ShowRewardBasedVideo(0);
        }
        else
        {
            StartCoroutine(checkInternetConnection());
        }
        WatchRewardedAdsBtn.GetComponent<RectTransform>().transform.localScale = new Vector3(0, 0, 0);
        TryAgainAdsBtn.GetComponent<RectTransform>().transform.localScale = new Vector3(0, 0, 0);
        tryagain = "tryagain";
    }

    /// <summary>
    /// Opens the rewarded-video panel while a public web page is fetched to test connectivity. A
    /// request error shows only the Try Again button, a ready ad shows only the Watch button, and
    /// otherwise WaitForVideo keeps polling.
    /// </summary>
    IEnumerator checkInternetConnection()
    {
        WWW www = new WWW("https://www.google.com");
        Setobjects(RewardedVideoAdsPanel);
        RewardedVideoAdsPanel_TOP_text.gameObject.transform.GetComponent<Text>().text = "GET COIN";
        yield return www;
        if (www.error != null)
        {
            RewardeVideoAvailableText.gameObject.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            RewardeVideoAvailableText.text = "Check your internet connection and try again.\n";
            WatchRewardedAdsBtn.GetComponent<RectTransform>().transform.localScale = new Vector3(0, 0, 0);
            TryAgainAdsBtn.GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            if (GoogleMobileAdsDemoScript.instance.RewardedAds_flag == true)
            {
                RewardeVideoAvailableText.gameObject.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                RewardeVideoAvailableText.text = "Watch full video to get Extra 3 Coin.";
                WatchRewardedAdsBtn.GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
                TryAgainAdsBtn.GetComponent<RectTransform>().transform.localScale = new Vector3(0, 0, 0);
            }
            else
            {
                RewardeVideoAvailableText.text = "No video ads available right now!\n";
                WatchRewardedAdsBtn.GetComponent<RectTransform>().transform.localScale = new Vector3(0, 0, 0);
                TryAgainAdsBtn.GetComponent<RectTransform>().transform.localScale = new Vector3(0, 0, 0);

                StartCoroutine(WaitForVideo());
            }
        }
    }

    /// <summary>
    /// While RewardedAds_flag is false, each pass requests a new rewarded video and cycles the wait
    /// dots over three 0.5 s pauses, so a request goes out about every 1.5 s. When the flag turns
    /// true, the Watch button is shown and the loop exits.
    /// </summary>
    IEnumerator WaitForVideo()
    {
        while (true)
        {
            if (GoogleMobileAdsDemoScript.instance.RewardedAds_flag == true)
            {
                RewardeVideoAvailableText.gameObject.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                RewardeVideoAvailableText.text = "Watch full video to get Extra 3 Coin.";
                WatchRewardedAdsBtn.GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
                TryAgainAdsBtn.GetComponent<RectTransform>().transform.localScale = new Vector3(0, 0, 0);
                break;
            }
            else
            {
                if (GoogleMobileAdsDemoScript.instance.RewardedAds_flag == false)
                {
                    GoogleMobileAdsDemoScript.instance.RequestRewardBasedVideo();
                }
                RewardeVideoAvailableText.gameObject.transform.GetChild(0).GetComponent<Text>().text = "please wait.";
                yield return new WaitForSeconds(0.5f);
                RewardeVideoAvailableText.gameObject.transform.GetChild(0).GetComponent<Text>().text = "please wait..";
                yield return new WaitForSeconds(0.5f);
                RewardeVideoAvailableText.gameObject.transform.GetChild(0).GetComponent<Text>().text = "please wait...";
                yield return new WaitForSeconds(0.5f);
            }
        }
    }


    /// <summary>
    /// The panel is hidden first and the video is shown 0.3 s later by waitforLoadVideo.
    /// </summary>
    public void WatchRewardedAds()
    {
        print("WatchRewardedAds============>");
        RewardedVideoAdsPanel.SetActive(false);
        StartCoroutine(waitforLoadVideo());
    }
    IEnumerator waitforLoadVideo()
    {
        print("waitforLoadVideo============>");
        yield return new WaitForSeconds(0.3f);
        GoogleMobileAdsDemoScript.instance.ShowRewardBasedVideo(0);
    }



    public void CloseRewardedVideoPanel()
    {
        RewardedVideoAdsPanel.SetActive(false);
    }

    /// <summary>
    /// Unity passes false here when the app resumes, so the reload check runs on resume.
    /// </summary>
    void OnApplicationPause(bool hasFocus)
    {
        if (hasFocus == false)
        {
            StartCoroutine(checkInternetConnection_For_Ads());
        }
    }

    /// <summary>
    /// If the connectivity fetch succeeds, it requests a rewarded video that is not loaded and an
    /// interstitial that is not loaded, the latter only while interstitial_flag is true.
    /// </summary>
    IEnumerator checkInternetConnection_For_Ads()
    {
        WWW www = new WWW("http://www.google.com");
        yield return www;
        if (www.error == null)
        {
            if (GoogleMobileAdsDemoScript.instance.rewardBasedVideo.IsLoaded() == false)
            {
                GoogleMobileAdsDemoScript.instance.RequestRewardBasedVideo();
            }
            if (GoogleMobileAdsDemoScript.instance.interstitial.IsLoaded() == false && GoogleMobileAdsDemoScript.instance.interstitial_flag == true)
            {
                GoogleMobileAdsDemoScript.instance.RequestInterstitial();
            }
        }
    }

    /// <summary>
    /// The 0.5 s delay in CloseRewarededGotrewarded gives the out animation time to play before the
    /// panel is deactivated.
    /// </summary>
    public void CloseRewarededGotreward()
    {
		GameObject.Find ("Canvas").transform.Find ("FreeSpinsPanel").GetComponent<Animator> ().Play ("FreeSpinPanelOut"); 
		StartCoroutine(CloseRewarededGotrewarded());
    }
	private IEnumerator CloseRewarededGotrewarded()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject.Find ("Canvas").transform.Find ("FreeSpinsPanel").gameObject.SetActive (false); 

	}
	/// <summary>
	/// These map-scene panels are the set Setobjects hides together.
	/// </summary>
	[Header("map scene")]
	public GameObject MenuPlay;
	public GameObject LiveShop;
	public GameObject FreeSpinsPanel;
	public GameObject GemsShop;
	public GameObject GotReward1;
	public GameObject ExitPanel1;
	public GameObject RewardedVideoAdsPanel1;
	public GameObject Tutorial;
	public GameObject Exit_Panel;
	public GameObject Life;
	public GameObject AddLife;
	public GameObject Music;
	public void Help()
	{
		Setobjects (GameObject.Find ("Canvas").transform.Find ("Tutorial").gameObject);
	}

    public Sprite musicoff, musicon,soundon,sound0ff;

	/// <summary>
	/// The first child of Exitpanel holds the rating options at child indices 2 through 6.
	/// </summary>
	public GameObject Exitpanel,sound,music;

	/// <summary>
	/// These hold the selected rating option, its index and its anchored position; the two
	/// animation coroutines read them.
	/// </summary>
	private Vector2 emoj_po;
	private GameObject emoj;
	private int emoj_index;

	public GameObject Thnku;
	public GameObject Main_emoji;
	public List<Sprite> emoji_list;


	/// <summary>
	/// Expects index 2 to 6; emoji_list is read at index - 2, so it needs at least five sprites.
	/// The previous animations are stopped by name, which works because they are started with the
	/// string overload.
	/// </summary>
	public void Rate_emoj(int index)
	{
		StopCoroutine ("Main_emoji_anim");
		StopCoroutine ("emoji_text_anim");

		emoj_index = index;
		emoj = Exitpanel.transform.GetChild (0).GetChild (emoj_index).gameObject;
		emoj_po = emoj.GetComponent<RectTransform> ().anchoredPosition;
		// Switching Thnku off and on again makes it re-enable for ratings 2 to 4.
		if(index==2||index==3||index==4)
		{
			Thnku.SetActive (false);
			Thnku.SetActive (true);
		}
		// The first pick places the main emoji directly on the option; later picks slide it there
		// with Main_emoji_anim.
		if (!Main_emoji.activeSelf) 
		{
			Main_emoji.SetActive (true);
			Main_emoji.GetComponent<Image> ().sprite = emoji_list [emoj_index - 2];

			Main_emoji.GetComponent<RectTransform> ().anchoredPosition = emoj_po;
		}
		else
		{
			Main_emoji.GetComponent<Image> ().sprite = emoji_list [emoj_index - 2];

			StartCoroutine ("Main_emoji_anim");
		}

		// Every label is reset to y -32, grey and size 13 before the chosen one is styled white at
		// size 14 and slid down.
		for (int i = 2; i < 7; i++)
		{
			Exitpanel.transform.GetChild (0).GetChild (i).GetChild (0).GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -32);
			Exitpanel.transform.GetChild (0).GetChild (i).GetChild (0).GetComponent<Text> ().color = new Color32 (178, 178, 178, 255);
			Exitpanel.transform.GetChild (0).GetChild (i).GetChild (0).GetComponent<Text> ().fontSize = 13;
		}

		StartCoroutine ("emoji_text_anim");

		emoj.transform.GetChild (0).GetComponent<Text> ().fontSize = 14;
		emoj.transform.GetChild (0).GetComponent<Text> ().color = new Color32 (255, 255, 255, 255);
	}

	private IEnumerator Main_emoji_anim()
	{
		// MoveTowards moves at most 30 units per step and lands exactly on the target when within
		// range, so the x comparison does end. For example, 100 units apart takes steps of 30, 30,
		// 30 and 10.
		while (Main_emoji.GetComponent<RectTransform> ().anchoredPosition.x != emoj_po.x) 
		{
			yield return new WaitForSeconds (0.01f);
			Main_emoji.GetComponent<RectTransform> ().anchoredPosition = Vector2.MoveTowards (Main_emoji.GetComponent<RectTransform> ().anchoredPosition, emoj_po, 30);
		}

		Main_emoji.GetComponent<RectTransform> ().anchoredPosition = emoj_po;
	}

	private IEnumerator emoji_text_anim()
	{
		// Moves the label down 2 units per step until it is at or below -40; from -32 this takes 4
		// steps.
		while (emoj.transform.GetChild (0).GetComponent<RectTransform> ().anchoredPosition.y > -40) 
		{
			yield return new WaitForSeconds (0.01f);
			emoj.transform.GetChild (0).GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, emoj.transform.GetChild (0).GetComponent<RectTransform> ().anchoredPosition.y - 2);
		}
	}

	public void ReDirectToApkLink()
	{
		StartCoroutine(ReDirectApkLink());
	}
	/// <summary>
	/// Waits 0.5 s, then opens this app's store page built from Application.identifier.
	/// </summary>
	private IEnumerator ReDirectApkLink()
	{
		yield return new WaitForSeconds(0.5f);
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}
	public void MoreGames()
	{
		SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
		  StartCoroutine(ReDirectDeveloperLink());
	}
	public IEnumerator ReDirectDeveloperLink()
	{
		yield return new WaitForSeconds(0.5f);
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Brisavio+Game+Studios");
	}
	/// <summary>
	/// Application.Quit has no effect in the Unity editor, so there only Music is destroyed.
	/// </summary>
	public void YesButton()
	{
		SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);

		Application.Quit();
		Destroy(Music);
	}
	/// <summary>
	/// Hides all nine inspector-assigned panels, so each must be assigned, then activates game last
	/// so it ends up visible even if it is one of them.
	/// </summary>
	public void Setobjects(GameObject game)
	{
		MenuPlay.SetActive (false); LiveShop.SetActive (false);
		FreeSpinsPanel.SetActive (false); GemsShop.SetActive (false);
		GotReward1.SetActive (false);ExitPanel1.SetActive (false);
		RewardedVideoAdsPanel1.SetActive (false);
		Tutorial.SetActive (false); Exit_Panel.SetActive (false);
		game.SetActive (true);
	}
}
