/*
 * Builds a four-tab shop list from the shop table and keeps owned goods at the end of each tab.
 * Awake groups table IDs by type and creates one info record and one prefab view per ID, keeping
 * m_infos and m_goods index-aligned per tab. Refresh reorders the records and rewrites every view
 * from them, so views keep their grid slot while their data moves. Refresh runs on enable and on
 * each PLAYERDATACHANGE while enabled, and CenterGood relies on the alignment to find a kind's
 * view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GoodScollManager : MonoBehaviour
{
    public GameObject m_goodPrefab;
    /// <summary>
    /// Per-tab arrays of length 4; after Refresh, m_goods[i][j] displays m_infos[i][j].
    /// </summary>
    private List<GoodModel>[] m_goods;
    private List<UGoodData>[] m_infos;
    /// <summary>
    /// Per-tab goods IDs in shop-table row order; Refresh uses a good's position here as its base
    /// order.
    /// </summary>
    private List<int>[] m_goodTypes;
    private List<GridLayoutGroup> m_contents;
    private List<ScrollRect> m_rects;

    private void Awake()
    {
        m_contents = new List<GridLayoutGroup>();
        m_goodTypes = new List<int>[4];
        m_goods = new List<GoodModel>[4];
        m_infos = new List<UGoodData>[4];
        m_rects = new List<ScrollRect>();
        for (int i = 0; i < 4; i++)
        {
            // Child paths run from "scoll1/content" to "scoll4/content"; a missing child throws a
            // NullReferenceException here.
            m_contents.Add(transform.Find(string.Format("{0}{1}{2}", "scoll", i + 1, "/content")).GetComponent<GridLayoutGroup>());

            if (i == 2)
            {
                m_rects.Add(transform.Find("scoll" + (i + 1)).GetComponent<ScrollRect>());
            }
            m_goodTypes[i] = new List<int>();
        }
        for (int i = 0; i < shop.Instance().num(); i++)
        {
            int type = shop.Instance().getInt(i, "type");
            int id = shop.Instance().getInt(i, "ID");
            // Table types 1 to 4 map to tabs 0 to 3; any other type throws
            // IndexOutOfRangeException.
            m_goodTypes[type - 1].Add(id);
        }
        for (int i = 0; i < m_goodTypes.Length; i++)
        {
            m_goods[i] = new List<GoodModel>();
            m_infos[i] = new List<UGoodData>();
            for (int j = 0; j < m_goodTypes[i].Count; j++)
            {
                UGoodData good = new UGoodData();
                // The starting sortID is the row's position within its tab, from 0 to Count-1.
                good.sortID = j;
                good.data = getGoodInforById(m_goodTypes[i][j]);
                m_infos[i].Add(good);
                CreateGoodModel(good, m_contents[i].transform, i);
            }
        }
    }

    private void OnEnable()
    {
        Refresh();
        // Only the contents of the tabs at index 2 and 3 are scrolled back to the origin.
        for (int i = 2; i < m_contents.Count; i++)
        {
            (m_contents[i].transform as RectTransform).anchoredPosition3D = Vector3.zero;

        }
        // A new delegate for the same method and instance compares equal, so the Unregister in
        // OnDisable matches this one.
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, new vp_GlobalCallback(Refresh));
    }

    private void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, new vp_GlobalCallback(Refresh));
    }

    public void CreateGoodModel(UGoodData good, Transform trParent, int type)
    {
        GameObject obj2 = UnityEngine.Object.Instantiate<GameObject>(m_goodPrefab);
        obj2.transform.SetParent(trParent);
        obj2.transform.localPosition = Vector3.zero;
        obj2.transform.localScale = Vector3.one;
        GoodModel component = obj2.GetComponent<GoodModel>();
        component.CreateGood(good.data);
        m_goods[type].Add(component);
    }

    public void Refresh()
    {
        for (int i = 0; i < m_infos.Length; i++)
        {
            int index = 0;
            // First restore table order from each good's index in m_goodTypes[i], undoing the
            // previous refresh.
            m_infos[i].Sort((left, right) => m_goodTypes[i].IndexOf(left.data.goodId).CompareTo(m_goodTypes[i].IndexOf(right.data.goodId)));
            for (int j = 0; j < m_infos[i].Count; j++)
            {
                if (BuyManager.GetInstance().IsHavedByKindId(m_infos[i][j].data.kindsId))
                {
                    // Owned goods get sortIDs from Count upward, which puts them after goods still
                    // holding their Awake value; e.g. A, B, C with sortIDs 0, 1, 2 and B owned
                    // gives B=3 and the order A, C, B.
                    m_infos[i][j].sortID = m_infos[i].Count + index;
                    index++;
                }
            }
            m_infos[i].Sort((left, right) => left.sortID.CompareTo(right.sortID));
        }
        for (int i = 0; i < m_goods.Length; i++)
        {
            for (int j = 0; j < m_goods[i].Count; j++)
            {
                // Views stay in place and take new data by index, which is what moves owned goods
                // to the end on screen.
                m_goods[i][j].CreateGood(m_infos[i][j].data);
            }
        }
    }

    public ShopManager.GoodInfor getGoodInforById(int id)
    {
        return new ShopManager.GoodInfor
        {
            goodId = id,
            goodType = (GameDefine.EN_GoodType)shop.Instance().getIntById(id.ToString(), "type"),
            goodName = shop.Instance().getById(id.ToString(), "name"),
            goodDescribe = shop.Instance().getById(id.ToString(), "describe"),
            goodIcon = shop.Instance().getById(id.ToString(), "pic"),
            goodDiscount = shop.Instance().getIntById(id.ToString(), "discount_nub"),
            goodHaveNum = false,
            goodLv = 1,
            starLv = 1,
            typeName = shop.Instance().getById(id.ToString(), "wpn_type_describe"),
            kindsId = (BuyManager.EN_KindType)shop.Instance().getIntById(id.ToString(), "goods_ID")
        };
    }

    public void ShowCurrentScoll(GameDefine.EN_GoodType scollId)
    {
        for (int i = 1; i < 5; i++)
        {
            Transform scoll = base.transform.Find("scoll" + i.ToString());
            // Only the child whose number equals the enum's integer value stays active; a value
            // outside 1 to 4 hides all four.
            if (i == (int)scollId)
            {
                scoll.gameObject.SetActive(true);
            }
            else
            {
                scoll.gameObject.SetActive(false);
            }
        }
        // Tells the parent's "dragEvent" child which tab is showing; DontRequireReceiver lets the
        // send proceed when nothing listens.
        vp_TargetEvent<GameDefine.EN_GoodType>.Send(base.transform.parent.Find("dragEvent"), EventName.CURRENTSHOPCONTENT, scollId, vp_TargetEventOptions.DontRequireReceiver);
    }

    [ContextMenu("Test")]
    private void Test()
    {
        CenterGood(2, BuyManager.EN_KindType.e_YellowAK46);
    }

    public void Center(int index, BuyManager.EN_KindType kindID)
    {
        // CenterGood runs later through TimerUtil.In, with a delay of one frame's deltaTime.
        TimerUtil.In(Time.deltaTime, delegate {
            CenterGood(index, kindID);
        });
    }

    public void CenterGood(int index, BuyManager.EN_KindType kindID)
    {
        if ((this.m_infos != null) && (this.m_infos.Length != 0))
        {
            // index is the tab from 0 to 3; if several records share kindID, the last match sets
            // the scroll position.
            for (int i = 0; i < this.m_infos[index].Count; i++)
            {
                if (this.m_infos[index][i].data.kindsId == kindID)
                {
                    RectTransform transform = this.m_goods[index][i].transform as RectTransform;
                    // Example: cellSize.x 200, cell at x 700 and padding.left 10 give 200-700-10 =
                    // -510, which puts the cell at 190, one cell width less the padding from the
                    // content origin.
                    float num = (this.m_contents[index].cellSize.x - transform.anchoredPosition.x) - this.m_contents[index].padding.left;
                    transform = this.m_contents[index].transform as RectTransform;
                    transform.anchoredPosition = new Vector2(num, 0f);
                }
            }
        }
    }
}
