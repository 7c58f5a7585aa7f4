/*
 * Loading screen that frees unused assets, shows a random tip and loads GlobalData.m_nextScene
 * asynchronously, while a fill bar and a marker follow the load progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Common;

// 加载场景
public class Loading : MonoBehaviour
{

	private float time = 0.0f;

	private int nowFram = 0;

	private AsyncOperation async;

	private float progress;

	Image m_loadingBar;

    Image m_loadingPoint;

    Vector3 m_localPosition;

    private AudioSource m_Audio;


	void Awake()
	{
	}

	void Start()
	{
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        
        m_loadingBar = GameObject.Find("Image_full").GetComponent<Image>();
        m_loadingPoint = GameObject.Find("Image_point").GetComponent<Image>();
        m_localPosition = m_loadingPoint.transform.localPosition;

		m_loadingBar.fillAmount = 0.0f;

		// StartCoroutine runs loadScene up to its first yield immediately, so async is set before
		// the first Update reads it.
		StartCoroutine(loadScene());

        m_Audio = gameObject.GetComponent<AudioSource>();
    }
    void OnDestroyed()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

	IEnumerator loadScene()
	{
        Text t = GameObject.Find("TextTip").GetComponent<Text>();
        // Range on ints excludes the upper bound, so with n tips the index runs 0..n-1.
        int num = UnityEngine.Random.Range(0, tips.Instance().num());
        t.text = tips.Instance().get(num, "tips_word");

        async=Application.LoadLevelAsync(GlobalData.m_nextScene);      
        yield return async; 
    }
	
	void Update()
	{       
        m_loadingBar.fillAmount = progress = async.progress;
        // The marker moves right by up to 760 units from its starting position; at progress 0.5 it
        // sits 380 units along.
        m_loadingPoint.transform.localPosition = m_localPosition + new Vector3(progress * 760f, 0);
    }
}
