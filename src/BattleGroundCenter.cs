/*
 * Supplies the current level's battleground center Transform through the BATTLEGROUNDCENTER global
 * event. On Awake it scans the scene for GameObjects whose names contain "CenterPoint_" and keeps
 * them by name. ReloadBylevel reads the level data's BattleGroundCenter number and selects the
 * matching point. GetCenter falls back to level 1 while nothing is selected. On NEWLEVEL the
 * center is reloaded for the new level id, then a ROTATETOCENTER event is sent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class BattleGroundCenter : MonoBehaviour {
  /// <summary>
  /// Static and cleared at the start of each scan, so with several instances it holds only the
  /// latest scan's results.
  /// </summary>
  private static Dictionary<string, GameObject> m_CentersList = new Dictionary<string, GameObject>();
  private Transform m_TargetTransform;
  private GameObject m_TargetGameObject;
  private StringBuilder m_CenterID;
  private Hashtable m_pointTables = new Hashtable();

  private void Awake() {
    vp_GlobalEventReturn<Transform>.Register(EventName.BATTLEGROUNDCENTER, new vp_GlobalCallbackReturn<Transform>(this.GetCenter));
    vp_GlobalEvent.Register(EventName.NEWLEVEL, new vp_GlobalCallback(this.EventNextlevel));
    this.InitAllPoints();
  }

  private void OnDestroy() {
    vp_GlobalEventReturn<Transform>.Unregister(EventName.BATTLEGROUNDCENTER, new vp_GlobalCallbackReturn<Transform>(this.GetCenter));
    vp_GlobalEvent.Unregister(EventName.NEWLEVEL, new vp_GlobalCallback(this.EventNextlevel));
  }

  private void Start() {
  }

  private Transform GetCenter() {
    if (this.m_TargetTransform == null)
      this.ReloadBylevel(1f);
    return this.m_TargetTransform;
  }

  public void ReloadBylevel(float _level) {
    float floatById = EnemyBornManager.Instance.GetLevelData().getFloatById(_level.ToString(), "BattleGroundCenter");
    if (this.m_CenterID == null)
      this.m_CenterID = new StringBuilder();
    // A zero or negative value leaves the current center unchanged, including a null one.
    if ((double) floatById <= 0.0)
      return;
    this.m_CenterID.Remove(0, this.m_CenterID.Length);
    // A value of 3 gives the key "CenterPoint_3"; a fractional value such as 2.5 gives
    // "CenterPoint_2.5", which matches only a point named that way.
    this.m_CenterID.AppendFormat("{0}{1}", (object) "CenterPoint_", (object) floatById);
    if (!this.m_pointTables.ContainsKey((object) this.m_CenterID.ToString()))
      return;
    this.m_TargetGameObject = (GameObject) this.m_pointTables[(object) this.m_CenterID.ToString()];
    // Unity's bool conversion treats a destroyed GameObject as false, so a point removed since the
    // scan is skipped.
    if (!this.m_TargetGameObject)
      return;
    this.m_TargetTransform = this.m_TargetGameObject.transform;
  }

  private void EventNextlevel() {
    this.ReloadBylevel(float.Parse(EnemyBornManager.Instance.GetLevelId()));
    vp_GlobalEvent<int>.Send(EventName.ROTATETOCENTER, 0);
  }

  private void InitAllPoints() {
    this.GetObjectByContainStr("CenterPoint_");
  }

  private void GetObjectByContainStr(string _str) {
    BattleGroundCenter.m_CentersList.Clear();
    Object[] objectsOfType = Object.FindObjectsOfType(typeof (GameObject));
    for (int index = 0; index < objectsOfType.Length; ++index) {
      if (objectsOfType[index].name.Contains(_str.ToString())) {
        BattleGroundCenter.m_CentersList.Add(objectsOfType[index].name, (GameObject) objectsOfType[index]);
        // Both Add calls throw ArgumentException if two scene objects share a name, since the
        // names are the keys.
        this.m_pointTables.Add((object) objectsOfType[index].name, (object) (GameObject) objectsOfType[index]);
      }
    }
  }
}
