/*
 * On each enemy-death event, shows a kill badge and its background that pop from 3.5x scale to
 * normal size and then fade out. A headshot (head equal to 1) shows Head_1 and is counted in
 * statistics by enemy type. Otherwise the kill count, clamped to 1–7, picks the Dead_ sprite. All
 * eight sprites are loaded once in Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HitHeadEffect : MonoBehaviour
{
    /*多杀
    Dead_1 两杀
    Dead_2 三杀
    Dead_3 无双
    Dead_4 大杀特杀
    Dead_5 超神
    Dead_6 终结
    Dead_7 不朽！
    Head_1 爆头！！！*/
    Image m_image;
    Image m_imageBg;
    /// <summary>
    /// Keys are "Dead_1" to "Dead_7" and "Head_1".
    /// </summary>
    Hashtable m_imgs = new Hashtable();
    private void Awake()
    {
        vp_GlobalEvent<EnemyModel,int,int>.Register(EventName.ENEMYDEAD_SHOW2, showHitDeadEffect);
        m_image = transform.Find("hitHeadImg").GetComponent<Image>();
        // Both images start fully transparent, so nothing shows before the first kill.
        m_image.color = new Color(1, 1, 1, 0);
        m_imageBg = transform.Find("hitHeadBg").GetComponent<Image>();
        m_imageBg.color = new Color(1, 1, 1, 0);
        for (int i = 1; i <= 7; i++)
        {
            m_imgs.Add("Dead_" + i, IconManager.Instance.GetSpriteByImgName("battleUI/hitDead_" + i));
        }
        m_imgs.Add("Head_1", IconManager.Instance.GetSpriteByImgName("battleUI/hitHead_1"));
    }
    private void OnDestroy()
    {
        vp_GlobalEvent<EnemyModel, int, int>.Unregister(EventName.ENEMYDEAD_SHOW2, showHitDeadEffect);
    }
    private void showHitDeadEffect(EnemyModel model,int head, int count)
    {
        if (head == 1)
        {
            GameStatistics.addHitHeadCount(1, model.enemy_type);
        }
        // Example: a count of 0 shows Dead_1 and a count of 9 shows Dead_7.
        count = Mathf.Max(count,1);
        count = Mathf.Min(count, 7);
        if (head == 1)
        {
            m_image.sprite = (Sprite)m_imgs["Head_1"];
        }
        else
        {
            m_image.sprite = (Sprite)m_imgs["Dead_"+count];
        }
        m_image.SetNativeSize();
        m_image.color = new Color(1, 1, 1, 0.8f);
        m_image.rectTransform.localScale = Vector3.one * 3.5f;
        m_image.rectTransform.DOScale(1, 0.2f);
        // Fades to full over 1 s, then to zero over 0.5 s, so the badge is gone about 1.5 s after
        // the kill.
        DOTween.Sequence().Append(m_image.DOFade(1, 1f)).Append(m_image.DOFade(0, 0.5f));
        m_imageBg.SetNativeSize();
        m_imageBg.color = new Color(1, 1, 1, 0.8f);
        m_imageBg.rectTransform.localScale = Vector3.one * 3.5f;
        m_imageBg.rectTransform.DOScale(1, 0.2f);
        DOTween.Sequence().Append(m_imageBg.DOFade(1, 1f)).Append(m_imageBg.DOFade(0, 0.5f));
    }
}
