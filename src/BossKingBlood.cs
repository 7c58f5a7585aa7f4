/*
 * Draws a boss health bar as four stacked sliders of 25 units each, red, orange, yellow and green
 * from low to high, plus a name and an "X" count of full bars left. Setting Max refills every
 * slider, and setting Cur turns health into a percentage and empties the bars above it. Init must
 * run after Awake, which caches the two text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BossKingBlood : MonoBehaviour {

	private enum SliderColor
	{
		Red,
		Org,
		Yel,
		Green,
		Num
	}

	/// <summary>
	/// Keyed by child index minus one, so slider children at indices 1 to 4 map to keys 0 to 3,
	/// matching Red through Green.
	/// </summary>
	private Dictionary<int,Slider> m_dSlider = new Dictionary<int, Slider>();
	private Text m_name;
	private string m_names;
	public string Name
	{
		get{return m_names;}
		set{
			m_names = value;
			m_name.text = m_names;
		}
	}
	private Text m_count;
	private float count;
	public float Count
	{
		get{return count;}
		set{
			count = value;
			m_count.text = "X"+count;
		}
	}

	private float m_max;
	public float Max
	{
		get{return m_max;}
		set{
			m_max = value;
			ResetSlider();
		}
	}

	private float m_cur;
	public float Cur
	{
		get{return m_cur;}
		set{
			m_cur = value;
			SetValue();
		}
	}

	void Awake()
	{
		for(int i = 0;i< transform.childCount;i++)
		{
			var child = transform.GetChild(i);
			Slider slider = child.GetComponent<Slider>();
			if(slider != null)
			{
				m_dSlider.Add(i-1,slider);
			}
		}
		m_count = transform.Find("SliderCount").GetComponent<Text>();
		m_name = transform.Find("BossName").GetComponent<Text>();
	}

	private void ResetSlider()
	{
		foreach(KeyValuePair<int,Slider> item in m_dSlider)
		{
			item.Value.maxValue = 25;
			item.Value.value = item.Value.maxValue;
		}
		this.Count = (int)SliderColor.Num-1;
	}

	public void Init(float max,string name)
	{
		this.Max = max;
		this.Name = name;
	}

	/// <summary>
	/// Example: Cur 600 of Max 1000 is 60%, so green is emptied, yellow is set to 10 and the count
	/// shows X2, while lower sliders keep their value. Zero, negative, above-100 and NaN
	/// percentages fall to the last branch and empty all four.
	/// </summary>
	private void SetValue()
	{
		int num = 0;
		float value = this.Cur*100/this.Max;
		if(value>75 && value<=100)
		{
			num = 3;
			m_dSlider[(int)SliderColor.Green].value = value - 75;
		}else if(value > 50 && value <=75)
		{
			num = 2;
			m_dSlider[(int)SliderColor.Green].value = 0;
			m_dSlider[(int)SliderColor.Yel].value = value - 50;
		}else if(value >25 && value<=50)
		{
			num = 1;
			m_dSlider[(int)SliderColor.Green].value = 0;
			m_dSlider[(int)SliderColor.Yel].value = 0;
			m_dSlider[(int)SliderColor.Org].value = value - 25;
		}else if(value >0 && value <=25)
		{
			num = 0;
			m_dSlider[(int)SliderColor.Green].value = 0;
			m_dSlider[(int)SliderColor.Yel].value = 0;
			m_dSlider[(int)SliderColor.Org].value = 0;
			m_dSlider[(int)SliderColor.Red].value = value;
		}else
		{
			m_dSlider[(int)SliderColor.Green].value = 0;
			m_dSlider[(int)SliderColor.Yel].value = 0;
			m_dSlider[(int)SliderColor.Org].value = 0;
			m_dSlider[(int)SliderColor.Red].value = 0;
		}

		this.Count = num;
	}
}
