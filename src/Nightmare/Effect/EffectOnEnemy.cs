/*
 * Gives an enemy the child effects from EnemyEffectSheet.EnemyEffctSheet, created inactive at
 * Awake. It toggles the "wudi" effect when ENEMY_EFFECT_INVICCIBLE target events arrive on this
 * transform. The handler also writes the received state into the EnemyModel it is passed.
 * Registration in Awake is paired with removal in OnDestroy.
 */
using BehaviorDesigner.Runtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Nightmare.Effect
{
    class EffectOnEnemy : MonoBehaviour
    {
        IDictionary<string, GameObject> m_effect = new Dictionary<string, GameObject>();
        private void Awake()
        {
            vp_TargetEvent<EnemyModel, int>.Register(transform, EventName.ENEMY_EFFECT_INVICCIBLE, SetInVicciBle);
            Init();
        }

        void OnDestroy()
        {
            vp_TargetEvent<EnemyModel, int>.Unregister(transform, EventName.ENEMY_EFFECT_INVICCIBLE, SetInVicciBle);
        }

        void Init()
        {
            var items = EnemyEffectSheet.EnemyEffctSheet;
            for (int i = 0; i < items.Count; i++)
            {
                var effect = Instantiate(Resources.Load(items[i].Path)) as GameObject;
                // Each effect gets an InviccibleEffect component and is named after its id.
                effect.AddComponent<InviccibleEffect>();
                effect.transform.SetParent(transform);
                effect.transform.name = items[i].Id;
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localRotation = Quaternion.identity;
                effect.SetActive(false);
                m_effect.Add(items[i].Id, effect);
            }
        }

        /// <summary>
        /// 设置特效启用
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ctl"></param>
        /// <returns></returns>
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


        /// <summary>
        /// The int is cast straight to E_ENEMY_STATE. Only 1 shows the effect, and any other value
        /// hides it.
        /// </summary>
        void SetInVicciBle(EnemyModel e, int State)
        {
            bool show = false;
            e.State = (EnemyModel.E_ENEMY_STATE)State;
            if (State == 1)
            {
                show = true;
            }
            SetEff("wudi", show);
        }
    }
}
