/*
 * Turns the current level's cannon list into an ordered route of stand points and steps a role
 * back and forth along it. AddSceneCannons caches the scene's cannons by tag, hides and unloads
 * them, then shows and arms the ones the level names, adding a point for each through
 * AddSceneCannon and AddByTag. getNextItem then moves curIndex and runDir along that route, and
 * getCurItem reads the entry at curIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CannonsManager : MonoBehaviour
{
	/// <summary>
	/// Keys are each SceneCannon's m_tag as a string; it is filled only while empty, so later level
	/// loads reuse the first scan.
	/// </summary>
	private Hashtable m_barriers = new Hashtable();   //Scene中所有cover的Hashtable

    public int m_RoleID;
    protected Animator m_animator;
	public struct CoverPointEntry
	{
		public int index;
		public Vector3		targetPosition;
		public Transform	targetTransform;
		public bool ShouldStop;
	}
	
	private List<CoverPointEntry> m_endPosList = new List<CoverPointEntry>();        //逐步走向cover的路线
    public int curIndex;

    public int runDir = 1;

    public int RunDir
    {
        get
        {
            return runDir;
        }
        set
        {
            runDir = value;
            // Only this setter broadcasts the direction for this role; getNextItem writes the
            // field directly and sends nothing.
            vp_GlobalEvent<float, int>.Send(EventName.ROLEACTIONDIR, runDir ,m_RoleID);
        }
    }


	// Use this for initialization

    void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

	public void AddSceneCannons()
	{
		#region cover init

		//查找场景中的cannons节点
		GameObject covers = GameObject.Find("cannons");
		if(!covers){
			return;
		}
		
		if(m_barriers.Count==0)
		{
			//首先将barrier物件塞入Hashtable
			SceneCannon[] list = covers.transform.GetComponentsInChildren<SceneCannon>(true);
			for(int i =0;i<list.Length;i++){
				m_barriers.Add(""+list[i].m_tag,list[i]);
			}
			
		}
		
		m_endPosList.Clear();
		
		//先将所有的cover隐藏
		foreach(DictionaryEntry de in m_barriers)
		{
			SceneCannon scene = (SceneCannon)de.Value;
			scene.gameObject.SetActive(false);
            scene.gameObject.GetComponent<Cannon>().Loaded = false;
		}
		//根据Level表的数据添加cover
		CSVReader level = EnemyBornManager.Instance.GetLevelData();
		string levelID = EnemyBornManager.Instance.GetLevelId();
		string[] covs = level.getArrayById(levelID,"cannon_points");
		// No entries (the table's "-1") or a first entry of "-1" mark a level with no cannons.
		if(covs.Length>0 && covs[0]!="-1"){
			for(int i =0;i< covs.Length;i++)
			{
				string tag = covs[i];
				// Each listed tag must match a cached cannon's tag; a missing key returns null
				// from the Hashtable.
				SceneCannon scene = (SceneCannon)m_barriers[tag];
				AddSceneCannon(i,scene.transform);
                scene.gameObject.SetActive(true);
                // Same row and column on every pass, so all cannons of a level get the same weapon
                // ID.
                string dataID = level.getById(levelID,"cannon_ID"); 
                scene.gameObject.GetComponent<Cannon>().SetNewWeapon(dataID);
			}
		}
		
		#endregion
	}
	public virtual void AddSceneCannon(int _value, Transform _transform)
	{
		CoverPointEntry PositioningEntry = new CoverPointEntry();
		
		PositioningEntry.index = _value;
		// The point lies on the cannon's forward axis at three quarters of its z scale: a z scale
		// of 2 gives 1.5 units ahead.
		PositioningEntry.targetPosition = _transform.position + _transform.forward * 1.0f * _transform.localScale.z / 4f * 3f;
		PositioningEntry.targetPosition.y = m_animator.transform.position.y;
		PositioningEntry.ShouldStop = true;
		PositioningEntry.targetTransform = _transform;
		AddByTag(PositioningEntry);
	}
	public void AddByTag(CoverPointEntry _value){
		// Inserts before the first larger index, drops an equal one, else appends: indices 0,2
		// plus 1 give 0,1,2.
		if(m_endPosList.Count > 0){
			for(int i =0;i<m_endPosList.Count;i++){
				if(m_endPosList[i].index>_value.index){
					//将_value增加到m_endPosList的第i层
					m_endPosList.Insert(i, _value);
					return;
				}else if(m_endPosList[i].index==_value.index){
					return;
				}
			}
			m_endPosList.Add(_value);
		}else{
			m_endPosList.Add(_value);
		}
		
	}
	public void AddEndItem(CoverPointEntry _value){
		m_endPosList.Insert(0,_value);
		m_endPosList.Add(_value);
	}
	
	
	public void DeleteEndItem(int _index){
		m_endPosList.RemoveAt(_index);
	}
	
	public void RemoveAllEndItem(){
		m_endPosList.RemoveRange(0,m_endPosList.Count);
	}
	
	public CoverPointEntry getCurItem(){
		return m_endPosList[curIndex];
	}
	
	public int GetPosListCount()
	{
		return m_endPosList.Count;
	}
	
	public CoverPointEntry getItemByIndex(int _index){
		return m_endPosList[_index];
	}
	
	//获取下一个掩体
	public CoverPointEntry getNextItem(int _dir, int _index){
		runDir = _dir;
		curIndex = _index;
		if(runDir==1){
			if((curIndex+1)>(m_endPosList.Count-1)){
				//当前掩体 处在边界上,
				runDir *= -1;
				curIndex--;
				return m_endPosList[curIndex];
			}else{
				curIndex++;
				return m_endPosList[curIndex];
			}
		}else{
			if((curIndex-1)<0){
				//当前掩体 处在边界上,
				runDir *= -1;
				curIndex++;
				return m_endPosList[curIndex];
			}else{
				curIndex--;
				return m_endPosList[curIndex];
			}
		}
	}
}
