using UnityEngine;

public class TicTicScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Plays a tick on every 2D collision this object receives.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.TicTicSound);
    }
}
