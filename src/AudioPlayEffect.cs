/*
 * Plays the UI_button sound effect whenever AudioPlay is called.
 */
using UnityEngine;

public class AudioPlayEffect : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public void AudioPlay()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
    }
}
