/*
 * Builds a role's route of cover points for the current level and steps along it, turning at the
 * ends. AddSceneCovers caches every SceneCover under the "barrier" object by tag once, hides them
 * all, then shows each cover listed in the level's player_move_point column and adds a stand point
 * for it through AddSceneCover and AddByTag, which keep the list sorted by index. Awake publishes
 * the component as Instance, and getNextItem moves curIndex and runDir.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoversManager : MonoBehaviour
{
    private static CoversManager m_instance;

    public int m_RoleID;
    protected Animator m_animator;
    public struct CoverPointEntry
    {
        public int index;
        public Vector3 targetPosition;
        public Transform targetTransform;
        public bool ShouldStop;
    }

    private Hashtable m_barriers = new Hashtable();   //Scene中所有cover的Hashtable
    private List<CoverPointEntry> m_endPosList = new List<CoverPointEntry>();        //逐步走向cover的路线
    public int curIndex;

    public int runDir = 1;

    public static CoversManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public int RunDir
    {
        get
        {
            return runDir;
        }
        set
        {
            runDir = value;
            // Setting RunDir broadcasts the new direction, tagged with m_RoleID, to global
            // listeners.
            vp_GlobalEvent<float, int>.Send(EventName.ROLEACTIONDIR, runDir ,m_RoleID);
        }
    }


	// Use this for initialization
	
    void Awake()
    {
        // Each Awake overwrites the static, so with several instances the last one awakened is
        // returned.
        m_instance = this;
        m_animator = GetComponent<Animator>();
    }
    
	public void AddSceneCovers()
	{
		#region cover init

		if(m_barriers.Count==0)
		{
			//首先将barrier物件塞入Hashtable
			SceneCover[] list = GameObject.Find("barrier").transform.GetComponentsInChildren<SceneCover>(true);
			for(int i =0;i<list.Length;i++){
				m_barriers.Add(""+list[i].m_tag,list[i]);
			}
			
		}
		
		m_endPosList.Clear();
		
		//先将所有的cover隐藏
		foreach(DictionaryEntry de in m_barriers)
		{
			SceneCover scene = (SceneCover)de.Value;
			scene.gameObject.SetActive(false);
		}
		//根据Level表的数据添加cover
		CSVReader level = EnemyBornManager.Instance.GetLevelData();
		string levelID = EnemyBornManager.Instance.GetLevelId();
		// Each entry is used as a cover tag, and its position in this array becomes the point's
		// index.
		string[] covs = level.getArrayById(levelID,"player_move_point");
			for(int i =0;i< covs.Length;i++)
			{
				string tag = covs[i];
				SceneCover scene = (SceneCover)m_barriers[tag];
				AddSceneCover(i,scene.transform);
				scene.gameObject.SetActive(true);
			}
		
		#endregion
	}
	public virtual void AddSceneCover(int _value, Transform _transform)
	{
		CoverPointEntry PositioningEntry = new CoverPointEntry();
		
		PositioningEntry.index = _value;
		// Three quarters of the cover's z scale along its forward axis: a z scale of 4 puts the
		// point 3 units in front.
		PositioningEntry.targetPosition = _transform.position + _transform.forward * 1.0f * _transform.localScale.z / 4f * 3f;
		PositioningEntry.targetPosition.y = m_animator.transform.position.y;
		PositioningEntry.ShouldStop = true;
		PositioningEntry.targetTransform = _transform;
		AddByTag(PositioningEntry);
	}
	public void AddByTag(CoverPointEntry _value){
		if(m_endPosList.Count > 0){
			for(int i =0;i<m_endPosList.Count;i++){
				// Insertion keeps ascending index order; an entry whose index is already present
				// is ignored.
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
		// The same entry goes to both the start and the end of the route.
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
			// Any _dir other than 1 moves backward; at _index 0 runDir flips to 1 and entry 1 is
			// returned, otherwise entry _index - 1.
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
