/*
 * Closes the network-error popup by removing its parent object, then plays the button sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetErrorBoard : MonoBehaviour
{
    public void RemoveSelf()
    {
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
    }
}
