/*
 * Caches one animator controller per enemy type, keyed by the type's integer value. Init rebuilds
 * the cache from every value of EnemyModel.E_ENEMY_TYPE, and GetAnimator fills any missing key on
 * demand, so a missing Init only delays the load to the first request. Create maps a type to a
 * Resources path and instantiates a copy of the loaded controller, so types that share a path
 * still get separate instances.
 */
using System.Collections.Generic;
using UnityEngine;
public class AnimatorCommon
{
    static AnimatorCommon m_instance;
    /// <summary>
    /// Values are instantiated copies, not the assets returned by Resources.Load.
    /// </summary>
    Dictionary<int, RuntimeAnimatorController> m_animtorDict;
    public static AnimatorCommon Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AnimatorCommon();
            }
            return m_instance;
        }
    }
    AnimatorCommon()
    {
        m_animtorDict = new Dictionary<int, RuntimeAnimatorController>();
    }

    public void Init()
    {
        // Clearing first lets Init run again without Dictionary.Add throwing on keys already
        // present.
        Clear();
        foreach (int t in System.Enum.GetValues(typeof(EnemyModel.E_ENEMY_TYPE)))
        {
            m_animtorDict.Add(t, Create(t));
        }
    }

    public void Clear()
    {
        // Drops the references only; the instantiated controllers are not destroyed here.
        m_animtorDict.Clear();
    }

    /// <summary>
    /// Accepts any int: a value outside the enum gets the default path in Create and is cached
    /// under that value. For example, two calls with 99 load the default controller once and return
    /// the same instance the second time.
    /// </summary>
    public RuntimeAnimatorController GetAnimator(int type)
    {
        RuntimeAnimatorController animator = null;
        if (m_animtorDict.TryGetValue(type, out animator))
        {
            return animator;
        }
        animator = Create(type);
        m_animtorDict.Add(type, animator);
        return animator;
    }

    RuntimeAnimatorController Create(int type)
    {
        string path = "";
        // FLEEPEOPLE, SURRENDERPEOPLE and PEOPLE share one path, as do the two escape types, and
        // ZOMBIE_NF1 with ZOMBIE_THROW.
        switch ((EnemyModel.E_ENEMY_TYPE)type)
        {
            case EnemyModel.E_ENEMY_TYPE.BUST:
                {
                    path = "enemy_bust";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.FLEEPEOPLE:
                {
                    path = "enemy_people1";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.SURRENDERPEOPLE:
                {
                    path = "enemy_people1";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.PEOPLE:
                {
                    path = "enemy_people1";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.KIDNAP:
                {
                    path = "enemy_kidnap";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY:
                {
                    path = "enemy_escape";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.ESCAPCOMMON:
                {
                    path = "enemy_escape";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.BOSSSHOOTER:
                {
                    path = "Boss_Shooter";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.KINGSHIELD:
                {
                    path = "enemy_dunwang";
                    break;
                } 
            case EnemyModel.E_ENEMY_TYPE.COWBOY:
                {
                    path = "enemy_niuzai";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.UAV:
                {
                    path = "enemy_uav";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.ZOMBIE_NF1:
                {
                    path = "enemy_zombie_nf1";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.ZOMBIE_THROW:
                {
                    path = "enemy_zombie_nf1";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.ZOMBIE_NM1:
                {
                    path = "enemy_zombie_nm1";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.ZOMBIE_BOMB:
                {
                    path = "enemy_zombie_bomb";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.ZOMBIE_SHEILD:
                {
                    path = "enemy_zombie_sheild";
                    break;
                }
            case EnemyModel.E_ENEMY_TYPE.ZOMBIE_BOSS1:
                {
                    path = "enemy_zombie_boss1";
                    break;
                }         
            default:
                path = "enemy_normal";
                break;
        }
        // Resources.Load returns null for a missing path and Object.Instantiate then throws, so
        // every path here must exist under a Resources folder.
        return (RuntimeAnimatorController)UnityEngine.Object.Instantiate(Resources.Load(path));
    }
}
