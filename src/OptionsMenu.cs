/*
 * Hides the options panel at start and passes slider values to exposed parameters on two mixers,
 * one for music and one for effects.
 */
using UnityEngine;
using UnityEngine.Audio;

public class OptionsMenu : MonoBehaviour
{
    public GameObject optionsMenu;
    public AudioMixer audioMixer;
    public AudioMixer audioMixer1;
    // Start is called before the first frame update
    private void Start()
    {
        optionsMenu.SetActive(false);
    }

    public void SetVolumeMusic(float volume)
    {
        // The value reaches the mixer unchanged, so the slider's range must match the parameter's
        // units.
        audioMixer.SetFloat("volume", volume);
    }
    public void SetVolumeEffects(float effects)
    {
        audioMixer1.SetFloat("effects", effects);
    }
}
