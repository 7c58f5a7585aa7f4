/*
 * Spawns every boss effect listed in EnemyEffectSheet.BossEffctSheet as an inactive child at
 * Awake, keyed by id, then switches effects on for a time on request. EnterWarn and ShowWarn aim
 * the "warn" effect and hide it after 2 seconds through TimerUtil. PlayEffect shows any listed id
 * and hides it after the given delay. Ids that are not in the sheet are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Nightmare.Effect
{
    class EffectOnBoss : MonoBehaviour
    {

        /// <summary>
        /// This is filled once in Init, and Add throws if the sheet repeats an id.
        /// </summary>
        IDictionary<string, GameObject> m_effect = new Dictionary<string, GameObject>();
        private void Awake()
        {
            Init();
        }

        void Init()
        {
            var items = EnemyEffectSheet.BossEffctSheet;

            for (int i = 0; i < items.Count; i++)
            {
                var effect = Instantiate(Resources.Load(items[i].Path)) as GameObject;
                effect.transform.SetParent(transform);
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localRotation = Quaternion.identity;
                effect.SetActive(false);
                m_effect.Add(items[i].Id, effect);
            }
        }

        /// <summary>
        /// Returns false for an unknown id, so callers skip the aiming and timer work.
        /// </summary>
        bool SetEff(string id, bool ctl)
        {
            GameObject g;
            if (m_effect.TryGetValue(id, out g))
            {
                g.SetActive(ctl);
                return true;
            }
            return false;
        }

        GameObject GetEff(string id)
        {
            GameObject g;
            m_effect.TryGetValue(id, out g);
            return g;
        }

        /// <summary>
        /// 进场警告特效
        /// </summary>
        /// <param name="target"></param>
        public void EnterWarn(Transform target)
        {
            if (SetEff("warn", true))
            {
                GetEff("warn").transform.LookAt(target);
                // Each call schedules its own hide, and a pending timer from an earlier call still
                // fires.
                TimerUtil.In(2.0f, DestroyWarn);
            }
        }

        /// <summary>
        /// 玩家进场警告
        /// </summary>
        /// <param name="direction"></param>
        public void ShowWarn(Vector3 direction)
        {
            if (SetEff("warn", true))
            {
                GetEff("warn").transform.LookAt(direction);
                TimerUtil.In(2.0f, DestroyWarn);
            }
        }

        void DestroyWarn()
        {
            SetEff("warn", false);
        }

        /// <summary>
        /// 播放特效
        /// </summary>
        /// <param name="id"></param>
        /// <param name="detime"></param>
        public void PlayEffect(string id, float detime)
        {
            if (SetEff(id, true))
            {
                // The id is passed as the timer argument and comes back to DeEffect as an object,
                // which is turned into a string again.
                TimerUtil.In(detime, DeEffect, id);
            }
        }

        void DeEffect(object obj)
        {
            string id = obj.ToString();
            SetEff(id, false);
        }
    }

}
