/*
 * Spawns one-off effects by id from EnemyEffectSheet.EffectSheet and destroys each one after
 * detime seconds through TimerUtil. The overloads differ in placement: one copies a transform's
 * position and facing, one attaches to a parent at a local offset, and one stands at a point
 * facing a target. Unknown ids spawn nothing.
 */
using UnityEngine;

namespace Nightmare.Effect
{
    class PlayEffectView
    {
        /// <summary>
        /// 播放特效
        /// </summary>
        /// <param name="id"></param>
        /// <param name="trans"></param>
        /// <param name="rot"></param>
        public static void Play(string id, float detime, Transform trans, Quaternion rot)
        {
            string path;
            if (EnemyEffectSheet.EffectSheet.TryGetValue(id, out path))
            {
                GameObject effect = Object.Instantiate(Resources.Load(path)) as GameObject;
                effect.transform.position = trans.position;
                effect.transform.rotation = rot;
                // Setting forward next replaces the rotation from rot with one that faces along
                // trans.forward.
                effect.transform.forward = trans.forward;
                TimerUtil.In(detime, Destroy, effect);
            }
        }

        public static void Play(string id, float detime, Vector3 pos, Quaternion rot, Transform parent)
        {
            string path;
            if (EnemyEffectSheet.EffectSheet.TryGetValue(id, out path))
            {
                GameObject effect = Object.Instantiate(Resources.Load(path)) as GameObject;
                effect.transform.SetParent(parent);
                // pos and rot are in the parent's local space because they are set after
                // SetParent.
                effect.transform.localPosition = pos;
                effect.transform.localRotation = rot;
                TimerUtil.In(detime, Destroy, effect);
            }
        }

        /// <summary>
        /// 不停跟踪，直至持续时间结束
        /// </summary>
        /// <param name="id"></param>
        /// <param name="detime"></param>
        /// <param name="position"></param>
        /// <param name="t"></param>
        public static void Play(string id, float detime, Vector3 position, Transform t)
        {
            string path;
            if (EnemyEffectSheet.EffectSheet.TryGetValue(id, out path))
            {
                GameObject effect = Object.Instantiate(Resources.Load(path)) as GameObject;
                effect.transform.position = position;
                effect.transform.LookAt(t);
                TimerUtil.In(detime, Destroy, effect);
            }
        }

        /// <summary>
        /// This is the timer callback. The effect comes back as an object and is cast to GameObject
        /// before it is destroyed.
        /// </summary>
        static void Destroy(object obj)
        {
            Object.Destroy((GameObject)obj);
        }
    }
}
