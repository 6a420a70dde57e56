using UnityEngine;

/// <summary>
/// Holds the game's sounds; they play on the AudioSource of the same object.
/// </summary>
public class SoundBase : MonoBehaviour
{
    public static SoundBase Instance;
    public AudioClip helicopter, click, TicTicSound, GotDailyReward, aplauds;

    void Awake()
    {
        Instance = this;
    }
}
