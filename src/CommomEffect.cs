/*
 * Wraps a single effect instance. CreateEffect loads the effect's config by ID, instantiates the
 * prefab once, places it at the parent and hides it. ShowEffect then switches it on or off after a
 * delay through TimerUtil, playing the configured sound each time.
 */
using System;
using UnityEngine;

public class CommomEffect
{
	public GameObject m_EffectPrefeb;

	private GameObject m_effect;

	private bool m_IsShow;

	private Vector3 m_orgPosition;

	private Transform m_transform;

	public EffectInfo m_effectinfo;

	public void CreateEffect(Transform _parent, int _id)
	{
		this.m_effectinfo = new EffectInfo(_id);
		// The instance is created only once; later CreateEffect calls reuse it and only refresh
		// the config, parenting and placement.
		if (this.m_effect == null)
		{
			this.m_EffectPrefeb = (Resources.Load(this.m_effectinfo.m_effectpath.ToString()) as GameObject);
			this.m_effect = UnityEngine.Object.Instantiate<GameObject>(this.m_EffectPrefeb, _parent.transform.position, _parent.transform.rotation);
		}
		// With relyon set, the effect is parented so it follows _parent; otherwise it stays at the
		// world pose copied below.
		if (this.m_effectinfo.m_IsRelyOn)
		{
			this.m_transform = _parent;
			this.m_effect.transform.parent = this.m_transform;
		}
		this.m_effect.transform.position = _parent.transform.position;
		this.m_effect.transform.rotation = _parent.transform.rotation;
		this.m_effect.SetActive(false);
		if (this.m_effectinfo.m_playTime > 0f)
		{
			TimerUtil.In(this.m_effectinfo.m_playTime, new TimerUtil.Callback(this.HideEffect));
		}
	}

	public void ShowEffect(bool isShow = true, float delay = 0f)
	{
		// m_IsShow is read when the timer fires, so the last ShowEffect call before that moment
		// decides visibility.
		this.m_IsShow = isShow;
		if (this.m_effect)
		{
			TimerUtil.In(delay, new TimerUtil.Callback(this.ShowEffectByDelay));
		}
		else
		{
			LogSystem.Logger.LogWarning("m_effect is null");
		}
	}

	private void ShowEffectByDelay()
	{
		// The configured sound plays on every timer callback, including the one from HideEffect.
		AudioMusicManager.PlayEffectByID(this.m_effectinfo.m_effectVoice);
		this.m_effect.SetActive(this.m_IsShow);
	}

	private void HideEffect()
	{
		this.ShowEffect(false, 0f);
	}
}
