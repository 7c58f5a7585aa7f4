/*
 * Drives a single-reward activity panel for mode 2. Refresh keeps the activity, writes texts and
 * picture, picks the reward list and shows at most one of three buttons. The get button sends an
 * HTTP request; CanGetAward compares the time in the reply with the activity window and, inside
 * it, grants the reward, saves and redraws. GetAward relies on an earlier Refresh for m_act and
 * m_awards.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;
using UnityEngine.UI;

public class ActModeTwo : UIActMode
{
    private Text m_timeText;
    private Text m_describeText;
    private Text m_tipText;
    private Image m_picImage;
    private Button m_gotoButton;
    private Button m_getButton;
    private Button m_gotButton;

    private UDAct m_act;
    private List<GameDefine.ObjectInfo> m_awards;

    public override void Awake()
    {
        base.Awake();
        m_modeID = 2;
        m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        m_describeText = m_trans.Find("DescribeText").GetComponent<Text>();
        m_tipText = m_trans.Find("TipsText").GetComponent<Text>();
        m_picImage = m_trans.Find("PicImage").GetComponent<Image>();

        m_gotoButton = m_trans.Find("GotoButton").GetComponent<Button>();
        m_getButton = m_trans.Find("GetButton").GetComponent<Button>();
        m_gotButton = m_trans.Find("GotButton").GetComponent<Button>();

        m_gotoButton.onClick.AddListener(GotoShop);
        m_getButton.onClick.AddListener(GetAward);
    }
    //time text, gotoButton getButton gotObject
    public void Refresh(UDAct act)
    {
        m_act = act;

        m_timeText.text = string.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", Convert.ToDateTime(act.m_beginTime), Convert.ToDateTime(act.m_endTime));
        m_tipText.text = act.m_tips;
        m_describeText.text = act.m_description;

        // A null or empty picture name keeps whatever sprite was shown before.
        if (!string.IsNullOrEmpty(act.m_pic))
        {
            m_picImage.sprite = IconManager.Instance.GetSpriteByImgName(act.m_pic);
        }

        // Everything is hidden first, then at most one button is shown: goto before get before
        // got, with no button for any other task state.
        m_gotoButton.gameObject.SetActive(false);
        m_getButton.gameObject.SetActive(false);
        m_gotButton.gameObject.SetActive(false);
        // A missing m_rewardNum key makes TryGetValue set m_awards to null.
        m_act.m_rewards.TryGetValue(m_act.m_rewardNum, out m_awards);
        // Not owning gun 1304 takes precedence over the first task's claim state.
        if (WeaponDataManager.instance.IsNoHaveGunById(1304))
        {
            m_gotoButton.gameObject.SetActive(true);
            return;
        }
        if (act.m_mission.m_tasksStates[0] == (int)GameDefine.EN_ROLEGIFTLINGQU.ROLEGIFTLINGQU_CANGET)
        {
            m_getButton.gameObject.SetActive(true);
            return;
        }
        if (act.m_mission.m_tasksStates[0] == (int)GameDefine.EN_ROLEGIFTLINGQU.ROLEGIFTLINGQU_HASGOT)
        {
            m_gotButton.gameObject.SetActive(true);
            return;
        }
    }

    //购买	
    public void GotoShop()
    {
        MainFunc.GotoShopGood(GameDefine.EN_GoodType.GoodWeapen, BuyManager.EN_KindType.e_XingHang95);
        MainFunc.m_activityMenu.gameObject.SetActive(false);
    }

    //领取
    public void GetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // Tapping grants nothing directly; the reply processed by CanGetAward does.
        HTTPRequest request = HttpUtility.Instance.GetHttp();
        request.MethodType = HTTPMethods.Post;
        request.Callback = CanGetAward;
        request.Send();
    }

    private void CanGetAward(HTTPRequest originalRequest, HTTPResponse response)
    {
        // A null response does nothing at all: no popup, no state change, no event.
        if (response != null)
        {
            DateTime time = HttpUtility.StrToDateTime(response.DataAsText);
            DateTime beginTime = Convert.ToDateTime(m_act.m_beginTime);
            DateTime endTime = Convert.ToDateTime(m_act.m_endTime);
            // Both bounds are inclusive, so a time equal to the begin or end still grants the
            // reward.
            if (DateTime.Compare(time, beginTime) >= 0 && DateTime.Compare(time, endTime) <= 0)
            {
                // Assigned before Refresh so the redraw swaps the get button for the got button.
                m_act.m_mission.m_tasksStates[0] = (int)GameDefine.EN_ROLEGIFTLINGQU.ROLEGIFTLINGQU_HASGOT;
                AddObjectManager.Instance.AddObjectByObjectInfoList(m_awards);
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "Successfully Received");
                this.Refresh(m_act);
                UDActMgr.Instance.SaveDate();
                UDActMgr.Instance.RefreshTaskState();
            }
            else
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "Activity Has Expired");
            // Raised on both success and expiry so listeners refresh either way.
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
            return;
        }
    }
}
