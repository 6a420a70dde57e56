/*
 * Polls every 0.1 s until ads are on and an interstitial is loaded, then pops up the gift icon.
 * Tapping it plays a destroy animation, shows the interstitial after 0.5 s and restarts polling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GifticonScript : MonoBehaviour
{

    public GameObject Gift_CardPlay;
    public List<Sprite> Gift_card_sprite = new List<Sprite>();
    private void Start()
    {
        Gift_CardPlay.SetActive(false);
        StartCoroutine("GiftCard_Animplay");
    }

    private IEnumerator GiftCard_Animplay()
    {
        while (!Gift_CardPlay.activeSelf)
        {
            yield return new WaitForSeconds(0.1f);
            if (PlayerPrefs.GetInt("ads",0)==0&& GoogleMobileAdsDemoScript.instance.interstitial.IsLoaded() && Gift_CardPlay.activeSelf == false)
            {
                Gift_CardPlay.SetActive(true);
                break;
            }
            else
            {
                Gift_CardPlay.SetActive(false);
            }
        }

        Gift_CardPlay.GetComponent<Animator>().Play("GiftPopUpAnim");
    }

    private IEnumerator GiftCard_ShowAd()
    {
        yield return new WaitForSeconds(0.5f);
        Gift_CardPlay.SetActive(false);
        if (PlayerPrefs.GetInt("ads", 0) == 0)
        {
            GoogleMobileAdsDemoScript.instance.ShowInterstitial();
        }
        StartCoroutine("GiftCard_Animplay");
    }

    public void Gift_Card_Adsplay()
    {
        // The string form is required because polling was started by name.
        StopCoroutine("GiftCard_Animplay");
        StartCoroutine("GiftCard_ShowAd");
        Gift_CardPlay.GetComponent<Animator>().Play("GiftIconDestroyAnim");
    }
}
