/*
 * Awake publishes a static handle; BuyGems shows the hidden GemsShop under whichever Canvas is
 * active.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour
{
    public static AnimationManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Opens the gem shop.
    /// </summary>
    public void BuyGems()
    {
        GameObject.Find("Canvas").transform.Find("GemsShop").gameObject.SetActive(true);
    }
}
