/*
 * Holds one row of the effectConfig table, keyed by effect ID, as plain public fields. The
 * constructor fills every field at once through LoadEffectByID.
 */
using UnityEngine;

public class EffectInfo
{
	public int m_ID;

	public int m_effectID;

	public string m_effectpath;

	public string m_effectName;

	public float m_delayTime;

	public bool m_IsRelyOn;

	public int m_PosType;

	public Vector3 m_position;

	public int m_rotateType;

	public Vector3 m_rotation;

	public float m_playTime;

	public bool m_IsLoop;

	public string m_effectVoice;

	public EffectInfo(int _ID)
	{
		this.LoadEffectByID(_ID);
	}

	public bool LoadEffectByID(int _ID)
	{
		this.m_ID = _ID;
		// Every lookup uses the decimal string of the ID as the row key, one column per field.
		this.m_effectID = effectConfig.Instance().getIntById(this.m_ID.ToString(), "ResourceID");
		this.m_effectpath = effectConfig.Instance().getById(this.m_ID.ToString(), "path");
		this.m_effectName = effectConfig.Instance().getById(this.m_ID.ToString(), "name");
		// The delay and time columns are read as integers and then widened to float, so these
		// fields only hold whole numbers.
		this.m_delayTime = (float)effectConfig.Instance().getIntById(this.m_ID.ToString(), "delay");
		// m_IsLoop is read from the "loop" column and m_IsRelyOn from the "relyon" column;
		// CommomEffect parents the effect based on m_IsRelyOn.
		this.m_IsLoop = (effectConfig.Instance().getIntById(this.m_ID.ToString(), "loop") == 1);
		this.m_PosType = effectConfig.Instance().getIntById(this.m_ID.ToString(), "positionType");
		this.m_position = effectConfig.Instance().GetVect3ById(this.m_ID.ToString(), "position");
		this.m_rotateType = effectConfig.Instance().getIntById(this.m_ID.ToString(), "directionType");
		this.m_rotation = effectConfig.Instance().GetVect3ById(this.m_ID.ToString(), "direction");
		this.m_playTime = (float)effectConfig.Instance().getIntById(this.m_ID.ToString(), "time");
		this.m_IsRelyOn = (effectConfig.Instance().getIntById(this.m_ID.ToString(), "relyon") == 1);
		this.m_effectVoice = effectConfig.Instance().getById(this.m_ID.ToString(), "effectVoice");
		// Returns true whatever the lookups produce, so callers can't use the result to tell
		// whether a row was found.
		return true;
	}
}
