/*
 * Shows muzzle flashes for a shot. SetMuzzleFlash caches every MuzzleFlash below this object,
 * inactive ones included. Shoot hides this object for count -1, shows it otherwise, and activates
 * each cached flash.
 */
using UnityEngine;

public class MuzzleFlashOwer : MonoBehaviour {

    private MuzzleFlash[] m_flash;
    public void SetMuzzleFlash() {
        m_flash = GetComponentsInChildren<MuzzleFlash>(true);
    }
    public void Shoot(int attackCount) {
        if (attackCount == -1) {
            gameObject.SetActive(false);
        } else {
            gameObject.SetActive(true);
        }
        // Before SetMuzzleFlash runs, only this object's own active state changes.
        if (m_flash != null) {
            for (int i = 0; i < m_flash.Length; i++) {
                m_flash[i].gameObject.SetActive(true);
            }
        }
    }
}
