/*
 * Drives a bottom tab bar of four boards. Awake caches the scroll manager under "allScoll" and
 * subscribes to scroll-click and locate-goods events. Enabling, clicking an icon and locating
 * goods all pass through ShowCurrentScoll, which shows the matching board and tells the scroll
 * manager which goods type to list. Some tabs also send guide events on timers, and OnDestroy
 * removes both subscriptions.
 */
using JsonFx.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BottomBoard : MonoBehaviour
{
    GameObject m_scoll;
    GoodScollManager m_scollMgr;
    void Awake()
    {
        m_scoll = this.transform.Find("allScoll").gameObject;
        m_scollMgr = m_scoll.GetComponent<GoodScollManager>();
        vp_GlobalEvent<int>.Register(EventName.SCOLLCLICK, ClickIcon);
        vp_GlobalEvent<int, BuyManager.EN_KindType>.Register(EventName.LOCATIONGOODS, OnLocationGoods);
    }

    void OnLocationGoods(int type, BuyManager.EN_KindType kindID)
    {
        ShowCurrentScoll(type);
        // Center takes a zero-based index, so goods type 1 maps to 0.
        m_scollMgr.Center(type - 1, kindID);
    }

    void Start()
    {

    }

    void Update()
    {

    }
    void OnEnable()
    {
        // Tab 4 is selected each time the board is enabled, which also schedules guide step 36.
        ShowCurrentScoll(4);
    }

    public void ShowCurrentScoll(int iconId)
    {
        // Boards are numbered 1 to 4; an iconId outside that range hides every board.
        for (int i = 1; i < 5; i++)
        {
            if (i == iconId)
            {
                this.transform.Find("bottmBg/Board" + i.ToString()).gameObject.SetActive(true);
                if (iconId == 1 && SaveManager.Instance.CheckFirstBuyDiamond())
                {
                    PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_FirstBuyDiamond, true);
                }
            }
            else
            {
                this.transform.Find("bottmBg/Board" + i.ToString()).gameObject.SetActive(false);
            }
        }
        m_scollMgr.ShowCurrentScoll((GameDefine.EN_GoodType)iconId);
        if(iconId == 3){
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 31);
            TimerUtil.In(0.8f,guideBuy);
        }
        if(iconId ==4){
            TimerUtil.In(0.5f,()=>{
                vp_GlobalEvent<int>.Send("GUIDE_START", 36);
            });
        }
    }

    void guideBuy(){
        vp_GlobalEvent<int>.Send("GUIDE_START", 37);
    }

    public void ClickIcon(int iconId)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        ShowCurrentScoll(iconId);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.SCOLLCLICK, ClickIcon);
        vp_GlobalEvent<int, BuyManager.EN_KindType>.Unregister(EventName.LOCATIONGOODS, OnLocationGoods);
    }
}
