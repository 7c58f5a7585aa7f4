/*
 * Tints every crosshair piece with one colour through crossHair: the crouch crosshair, the grenade
 * progress image and the four fire crosshair arms. It also hides the whole crosshair object when
 * GAMESUCESS is sent.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrosshairColorChange : MonoBehaviour
{
    Image m_crouchSprite;
    Image m_fireLeftSprite;
    Image m_fireRightSprite;
    Image m_fireUpSprite;
    Image m_fireDownSprite;
    Image m_grenadeCrossHair;


    // Use this for initialization
    void Start()
    {
        m_crouchSprite = transform.Find("CrouchCrosshair/crossHairImage").GetComponent<Image>();
          m_grenadeCrossHair = transform.Find("CrouchCrosshair/grenadesProgress").GetComponent<Image>();
        Transform fireTransform = transform.Find("FireCrosshair/CrosshairImage");
        m_fireLeftSprite = fireTransform.Find("crossFireLeft").GetComponent<Image>();
        m_fireRightSprite = fireTransform.Find("crossFireRight").GetComponent<Image>();
        m_fireUpSprite = fireTransform.Find("crossFireUp").GetComponent<Image>();
        m_fireDownSprite = fireTransform.Find("crossFireDown").GetComponent<Image>();
    }
    public void crossHair(Color color)
    {
        // The images are looked up in Start, so a call before Start has no references to tint.
        m_crouchSprite.color = color;
        m_fireLeftSprite.color = color;
        m_fireRightSprite.color = color;
        m_fireUpSprite.color = color;
        m_fireDownSprite.color = color;
              m_grenadeCrossHair.color = color;
    }

    void Awake()
    {
        vp_GlobalEvent.Register(EventName.GAMESUCESS,EventGameSucess);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.GAMESUCESS, EventGameSucess);
    }

    void EventGameSucess()
    {
        // Deactivating this object hides all the crosshairs below it at once.
        gameObject.SetActive(false);
    }
}
