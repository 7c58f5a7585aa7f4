/*
 * Keeps one shared cache that maps each enemy type to a behavior tree cloned from a Resources
 * asset. Init clears the cache and builds a tree for every enemy type up front. Get looks a type
 * up by its enum name and builds and stores the tree on a miss, so every caller asking for the
 * same type receives the same tree object. Both paths go through CreateOne, which turns the type
 * into a resource name and clones the loaded asset.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace NS_AI
{
    public class AIBehaviorTreeCache
    {

        #region Singleton

        /// <summary>
        /// Created by the static initializer, so Instance never returns null and needs no lock; the
        /// private constructor keeps this the only instance.
        /// </summary>
        private static AIBehaviorTreeCache m_instance = new AIBehaviorTreeCache();

        public static AIBehaviorTreeCache Instance
        {
            get
            {
                return m_instance;
            }
        }

        private AIBehaviorTreeCache()
        {
        }

        #endregion Singleton

        //类型缓存实列对象
        private Dictionary<string, ExternalBehaviorTree> m_dicTree = new Dictionary<string, ExternalBehaviorTree>();

        //清除
        public void Clear()
        {
            // Only drops the dictionary's references; the cloned trees are not destroyed here.
            m_dicTree.Clear();
        }

        //初始化就创建对应的临时缓存
        public void Init()
        {
            // Clearing first lets Init run again, since Add throws ArgumentException on a key that
            // is already present.
            Clear();
            Array arr = Enum.GetValues(typeof(EnemyModel.E_ENEMY_TYPE));
            foreach (var e in arr)
            {
                EnemyModel.E_ENEMY_TYPE type = (EnemyModel.E_ENEMY_TYPE)e;
                // The key is the enum member's name, which is the same key Get builds, so Get
                // finds these entries without creating new ones.
                m_dicTree.Add(type.ToString(), CreateOne(type));
            }
        }

        //获取对应的临时缓存
        public ExternalBehaviorTree Get(int type)
        {
            ExternalBehaviorTree tree = null;
            // The int is cast without checking that it names a defined member; the lookup key is
            // whatever ToString returns for it.
            var enumType = (EnemyModel.E_ENEMY_TYPE)type;
            if (m_dicTree.TryGetValue(enumType.ToString(), out tree))
            {
                return tree;
            }
            // On a miss the tree is built and stored, so a second Get for the same type returns
            // this same instance rather than a new clone.
            tree = CreateOne(enumType);
            m_dicTree.Add(enumType.ToString(), tree);
            return tree;
        }

        //创建对象
        private ExternalBehaviorTree CreateOne(EnemyModel.E_ENEMY_TYPE type)
        {
            //对应的文件名
            string path = string.Empty;
            // Maps each enemy type to the name of its behavior tree asset under a Resources
            // folder.
            switch (type)
            {
                case EnemyModel.E_ENEMY_TYPE.NORMAL:
                    path = "N_NormalAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.CURE:
                    path = "N_CureAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.SNIPE:
                    path = "N_SnipeAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.GRENADE:
                    path = "N_GrendAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.MACHI:
                    path = "N_MachiAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.RPG:
                    path = "N_RocketAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.BUST:
                    path = "BustAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.PEOPLE:
                    path = "People1Ai";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY:
                    path = "EscapeAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.FLEEPEOPLE:
                    path = "FleePeopleAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.SURRENDERPEOPLE:
                    path = "SurrenderPeopleAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.KIDNAP:
                    path = "KidnapAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ESCAPCOMMON:
                    path = "EscapeModeAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.BOSSSHOOTER:
                    path = "BossShooter";
                    break;
                case EnemyModel.E_ENEMY_TYPE.KINGSHIELD:
                    path = "KingShield";
                    break;
                case EnemyModel.E_ENEMY_TYPE.COWBOY:
                    path = "CowBoy";
                    break;
                case EnemyModel.E_ENEMY_TYPE.UAV:
                    path = "UavCureAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.CANNON:
                    path = "CannonAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ZOMBIE_NF1:
                    path = "N_zombie_nf1Ai";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ZOMBIE_NM1:
                    path = "N_zombie_nm1Ai";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ZOMBIE_BOMB:
                    path = "N_zombie_bombAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ZOMBIE_SHEILD:
                    path = "N_zombie_sheildAi";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ZOMBIE_BOSS1:
                    path = "N_zombie_boss1Ai";
                    break;
                case EnemyModel.E_ENEMY_TYPE.ZOMBIE_THROW:
                    path = "N_zombie_throwAi";
                    break;
            }
            // Resources.Load reads the asset by name, and Instantiate clones it, so the cached
            // tree is a copy separate from the loaded asset. The cast throws InvalidCastException
            // if the asset is not an ExternalBehaviorTree.
            ExternalBehaviorTree tree = (ExternalBehaviorTree)UnityEngine.Object.Instantiate(Resources.Load(path));
            return tree;
        }

        private void CreateOne(string namePath)
        {
            ExternalBehaviorTree tree = (ExternalBehaviorTree)UnityEngine.Object.Instantiate(Resources.Load(namePath));
            // Entries from this overload are keyed by resource name, not enum name, so Get finds
            // them only where the two strings match.
            m_dicTree.Add(namePath, tree);
        }
    }
}
