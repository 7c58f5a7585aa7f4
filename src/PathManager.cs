/*
 * Collects every active scene GameObject whose name contains "blindage_" as path waypoints in
 * Start, in the order FindObjectsOfType returns them, without sorting. Callers read a waypoint by
 * index or the last one. In the editor, OnDrawGizmos rebuilds the list on each repaint and draws
 * the path: wire cubes at both ends, spheres at inner points, and a Catmull-Rom curve sampled
 * through all points. The static drawing, curve and length helpers work on any Vector3 array.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 路径管理(绘制)
/// </summary>
public class PathManager : MonoBehaviour
{
    #region Public Area
    /// <summary> 存储路径节点 </summary>
    public Transform[] m_WayPointsTr;
    /// <summary> 存储路径点 </summary>
    public Vector3[] m_WayPointVct;
    public int m_EnemyType;
    /// <summary> Scene中路径点的颜色 </summary>
    public Color m_ColorLine = new Color(1f, 0f, 1f, .5f);
    public Color m_ColorPoint = new Color(1f, .5f, .5f, .5f);
    /// <summary> 节点尺寸(设置成预设的大小) </summary>
    public Vector3 m_ObjSize = new Vector3(0.7f, 0.7f, 0.7f);
    /// <summary> 节点半径 </summary>
    public float m_Radius = 0.4f;
    #endregion

    #region Private Area
    //Gizmos和Handles是Unity中绘制可视调试信息辅助工具
    private List<GameObject> m_targetObj = new List<GameObject>();
	#endregion
	void Awake()
    {
    }
    void OnDestroy()
    {
    
    }
    void Start()
    {
        InitAllPoints();
    }

    #region PointInit
    /// <summary>取得最后一个点</summary>
    public Vector3 GetlastPoint()
    {
        // Throws when no waypoints were found.
        return m_WayPointsTr[m_WayPointsTr.Length - 1].position;
    }
    /// <summary>
    /// 获得下一个节点
    /// </summary>
    /// <param name="_index">父节点下子节点列表</param>
    /// <returns></returns>
    public Vector3 GetMovePoint(int _index)
    {
        // Indices at or past the last waypoint return the last one, so callers can keep
        // incrementing; a negative index throws.
        if (_index < m_WayPointsTr.Length - 1)
        {
            return m_WayPointsTr[_index].position;
        }
        else
        {
            return m_WayPointsTr[m_WayPointsTr.Length - 1].position;
        }
    }
    /// <summary>初始化所有点</summary>
    private void InitAllPoints()
    {
        // Repopulates m_targetObj, then copies each match's transform into a fresh array.
        GetObjectByContainStr("blindage_");
        m_WayPointsTr = new Transform[m_targetObj.Count];
        for (int i = 0; i < m_targetObj.Count; i++)
        {
            m_WayPointsTr[i] = m_targetObj[i].transform;
        }
    }
    /// <summary>通过名称获得点</summary>
    private void GetObjectByContainStr(string _str)
    {
        m_targetObj.Clear();
        // Scans every active GameObject in the scene, so the cost grows with scene size.
        var obj = FindObjectsOfType(typeof(GameObject));
        for (int i = 0; i < obj.Length; i++)
        {
            if (obj[i].name.Contains(_str.ToString()))
            {
                m_targetObj.Add(obj[i] as GameObject);
            }
        }
    }
#endregion
    #region DrawPoint
    void OnDrawGizmos()
    {
        InitAllPoints();
        m_WayPointVct = GetPathPoints();
        if (m_WayPointVct == null || m_WayPointVct.Length == 0)
        {
            return;
        }

        Gizmos.color = m_ColorLine;
        // With one point, both cubes land on the same spot, no spheres are drawn, and DrawStraight
        // draws nothing.
        Gizmos.DrawWireCube(m_WayPointVct[0], m_ObjSize);
        Gizmos.DrawWireCube(m_WayPointVct[m_WayPointVct.Length - 1], m_ObjSize);

        Gizmos.color = m_ColorPoint;
        for (int i = 1; i < m_WayPointVct.Length - 1; i++)
        {
            Gizmos.DrawWireSphere(m_WayPointVct[i], m_Radius);
        }

        if (m_WayPointVct.Length >= 2)
        {
            // Inserting new out of line points for correct curving line
            DrawCurved(m_WayPointVct);
        }
        else
        {
            DrawStraight(m_WayPointVct);
        }
    }

    /// <summary>
    /// Draws a line
    /// </summary>
    /// <param name="waypoints"></param>
    public static void DrawStraight(Vector3[] waypoints)
    {
        for (int i = 0; i < waypoints.Length - 1; i++)
        {
            Gizmos.DrawLine(waypoints[i], waypoints[i + 1]);
        }
    }

    /// <summary>
    /// Draws a curve through multiple points
    /// </summary>
    /// <param name="waypoints"></param>
    public static void DrawCurved(Vector3[] waypoints)
    {
        // Inserting new out of line points for correct curving line
        Vector3[] _waypoints = new Vector3[waypoints.Length + 2];
        // Pads the ends for the spline: three points P0, P1, P2 become P1, P0, P1, P2, P2, so the
        // curve starts at P0 and ends at P2.
        waypoints.CopyTo(_waypoints, 1);
        _waypoints[0] = waypoints[1];
        _waypoints[_waypoints.Length - 1] = _waypoints[_waypoints.Length - 2];

        Vector3[] _gizmosPoints;        // Array that stores the points to be drawn as Gizmos
        Vector3 _lastPoint;
        // Ten samples per padded point; for example, 5 padded points give 50 segments and 51
        // samples.
        int m_smoothAmount = _waypoints.Length * 10;

        _gizmosPoints = new Vector3[m_smoothAmount + 1];

        for (int i = 0; i <= m_smoothAmount; i++)
        {
            float T = ((float)i) / m_smoothAmount;
            _lastPoint = GetPoint(_waypoints, T);
            _gizmosPoints[i] = _lastPoint;
        }

        Vector3 prev = _gizmosPoints[0];
        for (int i = 1; i < _gizmosPoints.Length; i++)
        {
            _lastPoint = _gizmosPoints[i];
            Gizmos.DrawLine(_lastPoint, prev);
            prev = _lastPoint;
        }
    }

    /// <summary>
    /// 由点合出曲线
    /// Using Catmull Rom
    /// </summary>
    /// <param name="gizmoPoints"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static Vector3 GetPoint(Vector3[] gizmoPoints, float t)
    {
        // The padded array has Length - 3 curve sections. The section index is floor(t ×
        // sections), capped at the last section so t = 1 uses u = 1 there. For example, with t =
        // 0.75 and 2 sections, currPt is 1 and u is 0.5.
        int numSections = gizmoPoints.Length - 3;
        int tSec = (int)Mathf.Floor(t * numSections);
        int currPt = numSections - 1;
        if (currPt > tSec)
        {
            currPt = tSec;
        }

        float u = t * numSections - currPt;

        Vector3 a = gizmoPoints[currPt];
        Vector3 b = gizmoPoints[currPt + 1];
        Vector3 c = gizmoPoints[currPt + 2];
        Vector3 d = gizmoPoints[currPt + 3];

        // Catmull-Rom form: it yields b at u = 0 and c at u = 1, with a and d shaping the
        // tangents.
        return .5f * (
            (-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b
        );
    }

    /// <summary>
    /// Gets the path length between waypoints
    /// </summary>
    /// <param name="waypoints"></param>
    /// <returns></returns>
    public static float GetPathLength(Vector3[] waypoints)
    {
        // Sums the straight segment lengths between consecutive points, not the curve length;
        // empty or single-point arrays give 0.
        float pathDistance = 0f;
        for (int i = 0; i < waypoints.Length - 1; i++)
        {
            pathDistance += Vector3.Distance(waypoints[i], waypoints[i + 1]);
        }
        return pathDistance;
    }

    public virtual Vector3[] GetPathPoints()
    {
        // Returns null when there are no waypoints, which OnDrawGizmos treats as nothing to draw.
        if (m_WayPointsTr == null || m_WayPointsTr.Length == 0)
        {
            return null;
        }

        Vector3[] _points = new Vector3[m_WayPointsTr.Length];
        for (int i = 0; i < m_WayPointsTr.Length; i++)
            _points[i] = m_WayPointsTr[i].position;

        return _points;
    }
    #endregion

}
