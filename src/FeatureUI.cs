/*
 * Plays a single zoom-in shot on a target. A separate camera placed above the player looks at the
 * target and zooms from a field of view of 60 to 15 over 0.75 seconds. It then hides the scene UI,
 * shows the caption for the look time, zooms back, restores the UI and destroys itself. Create
 * hands out the instance, SetTarget starts the sequence, and FixedUpdate advances it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FeatureUI : MonoBehaviour
{
	public enum ESTATE
	{
		None,
		Begin,
		End
	}

	private Camera m_featureCamera;

	private Text m_featureText;

	private Transform m_targetTrans;

	private Transform m_mainCameraTrans;

	private GameObject m_sceneUI;

	private float m_totalTime;

	private float m_startLookTime;

	private float m_lookTime;

	private FeatureUI.ESTATE m_state;

	/// <summary>
	/// m_actionMiddle runs once when the zoom-in finishes, and m_actionOver runs once after the
	/// zoom-out, just before destruction.
	/// </summary>
	public Action m_actionOver;

	public Action m_actionMiddle;

	private string m_descri;

	/// <summary>
	/// Once the object is destroyed, Unity's == null check on this reference becomes true, so the
	/// next Create instantiates a fresh prefab.
	/// </summary>
	public static FeatureUI m_feature;

	private void Awake()
	{
		this.m_featureCamera = base.transform.Find("featureCamera").GetComponent<Camera>();
		this.m_featureText = base.transform.Find("featureCanvas/featureText").GetComponent<Text>();
		this.m_mainCameraTrans = GameObject.Find("Player").transform;
		this.m_sceneUI = GameObject.Find("sceneUI");
		this.m_targetTrans = null;
		this.m_totalTime = 0f;
		// -1 marks that the hold at full zoom hasn't started yet.
		this.m_startLookTime = -1f;
		this.m_lookTime = 0f;
		this.m_state = FeatureUI.ESTATE.None;
	}

	private void FixedUpdate()
	{
		if (this.m_state == FeatureUI.ESTATE.None)
		{
			return;
		}
		if (this.m_state == FeatureUI.ESTATE.Begin)
		{
			// Runs once per physics step, so Time.deltaTime here is the fixed step.
			this.BeginFeature(60, 15);
		}
		else if (this.m_state == FeatureUI.ESTATE.End)
		{
			this.BeginFeature(15, 60);
		}
	}

	private void BeginFeature(int orginField, int targetField)
	{
		this.m_totalTime += Time.deltaTime;
		// Lerp clamps t at 1, so the exact equality test below passes once m_totalTime reaches
		// 0.75; with a 0.02 step that happens on the 38th step.
		this.m_featureCamera.fieldOfView = Mathf.Lerp((float)orginField, (float)targetField, this.m_totalTime / 0.75f);
		if (this.m_featureCamera.fieldOfView == (float)targetField)
		{
			if (targetField == 15)
			{
				// The first step at full zoom hides the UI, shows the caption and starts the hold
				// timer.
				if (this.m_startLookTime <= -1f)
				{
					this.m_sceneUI.SetActive(false);
					EnemyBornManager.Instance.showLuckBagUi(false);
					this.m_featureText.gameObject.SetActive(true);
					this.m_startLookTime = Time.time;
					if (this.m_actionMiddle != null)
					{
						this.m_actionMiddle.Invoke();
					}
				}
				else if (Time.time + Time.deltaTime >= this.m_startLookTime + this.m_lookTime)
				{
					this.m_state = FeatureUI.ESTATE.End;
					this.m_startLookTime = 0f;
					// The zoom timer is reset so the zoom-out Lerp starts again from 60... from 15
					// at t = 0.
					this.m_totalTime = 0f;
					this.m_featureText.gameObject.SetActive(false);
					vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
				}
			}
			else if (targetField == 60)
			{
				this.m_sceneUI.SetActive(true);
				EnemyBornManager.Instance.showLuckBagUi(true);
				this.m_state = FeatureUI.ESTATE.None;
				if (this.m_actionOver != null)
				{
					this.m_actionOver.Invoke();
				}
				base.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	public void SetTarget(Transform target, float lookTime, string str)
	{
		this.m_targetTrans = target;
		// With a null target nothing is set, and the state stays where it was.
		if (this.m_targetTrans != null)
		{
			this.m_lookTime = lookTime;
			this.m_descri = str;
			this.m_featureText.text = this.m_descri;
			this.m_featureText.gameObject.SetActive(false);
			// The rig is placed 2 units above the "Player" object found in Awake; then the camera
			// aims at the target and tilts up 4 degrees.
			base.transform.position = new Vector3(this.m_mainCameraTrans.position.x, this.m_mainCameraTrans.position.y + 2f, this.m_mainCameraTrans.position.z);
			this.m_featureCamera.transform.LookAt(this.m_targetTrans);
			this.m_featureCamera.transform.Rotate(-4f, 0f, 0f);
			this.m_state = FeatureUI.ESTATE.Begin;
		}
	}

	public static FeatureUI Create()
	{
		if (FeatureUI.m_feature == null)
		{
			FeatureUI.m_feature = (UnityEngine.Object.Instantiate(Resources.Load("actor/common/Feature") as GameObject) as GameObject).GetComponent<FeatureUI>();
			return FeatureUI.m_feature;
		}
		return FeatureUI.m_feature;
	}
}
