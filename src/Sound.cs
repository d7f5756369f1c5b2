using UnityEngine;

/// <summary>
/// Every frame forces the global listener volume to half, overriding any other volume change.
/// </summary>
public class Sound : MonoBehaviour
{
    public UnityEngine.UI.Slider Music;
    public AudioSource BackgroundMusic;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        AudioListener.volume = 0.5f;
    }
}
