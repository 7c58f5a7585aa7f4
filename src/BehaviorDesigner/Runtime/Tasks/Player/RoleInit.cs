/*
 * Builds the role's list of cover points once. It finds every GameObject whose name contains
 * "blindage_" and places a point m_back_distance behind each one along its own facing. The points
 * are stored in the tree list m_allTarget, and the last point is also written to m_lastTarget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Player;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class RoleInit : RoleBaseAction
    {
        private SharedVec3List m_allPoints;
        /// <summary>
        /// Example: an object at the origin with no rotation yields the point (0, 0, -1.5).
        /// </summary>
        private float m_back_distance = 1.5F; //发射点之后额外偏移
        /// <summary>
        /// Not cleared between runs, so each call appends the matching objects again.
        /// </summary>
        private List<GameObject> m_targetObj = new List<GameObject>();

        public override TaskStatus PlayAction()
        {
            m_allPoints = Owner.GetVariable("m_allTarget") as SharedVec3List;

            InitAllPoints();
            return TaskStatus.Success;
        }

        private void InitAllPoints()
        {
            GetObjectByContainStr("blindage_");
            // Only an empty list is filled, so later runs keep the existing points.
            if (m_allPoints.Value.Count == 0)
            {
                for (int i = 0; i < m_targetObj.Count; i++)
                {
                    Vector3 tempPos = m_targetObj[i].transform.position + m_targetObj[i].transform.rotation * (Vector3.back * m_back_distance);
                    m_allPoints.Value.Add(tempPos);
                }

                // Indexes the last element, so at least one matching object must exist in the
                // scene.
                Owner.SetVariableValue("m_lastTarget", m_allPoints.Value[m_allPoints.Value.Count - 1]);
            }
        }

        private void GetObjectByContainStr(string _str)
        {
            // Scans every GameObject in the scene, which costs time in proportion to the scene
            // size.
            UnityEngine.Object[] allObject = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
            for (int i = 0; i < allObject.Length; i++)
            {
                GameObject go = (GameObject)allObject[i];
                if (go.name.Contains(_str.ToString()))
                {
                    m_targetObj.Add(go);
                }
            }
        }
    }
}
