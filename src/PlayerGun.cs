/*
 * Answers the global "PlayerGun" query with its own GameObject when m_tag is exactly 1, and with
 * null otherwise.
 */
using UnityEngine;

public class PlayerGun : MonoBehaviour {
    public float m_tag;
    private void Awake() {
        vp_GlobalEventReturn<GameObject>.Register("PlayerGun", GetPlayerGun);
    }
    private void OnDestroy() {
        vp_GlobalEventReturn<GameObject>.Unregister("PlayerGun", GetPlayerGun);
    }
   
    private GameObject GetPlayerGun() {
        if (m_tag == 1) {
            return gameObject;
        }
        return null;
    }
}
