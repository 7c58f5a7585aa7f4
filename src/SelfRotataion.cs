/*
 * Places a UI weapon model at local x -12 and scales it by the weapon data manager's current
 * index, applying the scale again on every WEAPONUIREFRESH event until destroyed.
 */
using UnityEngine;

public class SelfRotataion : MonoBehaviour
{

    void Start()
    {
        this.transform.localPosition = new Vector3(-12, this.transform.localPosition.y, this.transform.localPosition.z);
        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, SetUiWeaponScale);
        SetUiWeaponScale();
    }

    void Update()
    {
    }

    public void SetUiWeaponScale()
    {
        // Index 0 gives scale 9, 1-2 give 8, 3-5 give 6 and 6-8 give 7; any other index leaves the
        // current scale unchanged.
        switch (WeaponDataManager.instance.m_currentDataIndex)
        {
            case 0:
                this.transform.localScale = new Vector3(9f, 9f, 9f);
                break;
            case 1:
            case 2:
                this.transform.localScale = new Vector3(8f, 8f, 8f);
                break;
            case 3:
            case 4:
            case 5:
                this.transform.localScale = new Vector3(6f, 6f, 6f);
                break;
            case 6:
            case 7:
            case 8:
                this.transform.localScale = new Vector3(7f, 7f, 7f);
                break;
            default:
                break;
        }

    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, SetUiWeaponScale);
    }
}
