/*
 * Applies enemy reactions to being hit or killed by writing variables into the enemy's behavior
 * tree and by sending global game events. HitHand acts only on enemy types 1 through 6, and only
 * while the tree's m_aiState is 1, 11 or 12. In that case it records the old state, zeroes the
 * random and timer variables, sets m_aiState to 7 and passes on the crit flag. DeadHand picks mode
 * success or failure by enemy type, then removes any RPG projectile whatever the type.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;

public class BehaviorUtil
{
    /// <summary>
    /// iscrit is written unchanged into the tree's m_hit variable.
    /// </summary>
    public static void HitHand(EnemyModel enemyModel, int iscrit)
    {
        BehaviorTree behaviorTree = enemyModel.BehaviorTree;
        int enemyType = enemyModel.enemy_type;
        // The implicit Unity bool conversion skips enemies that have no behavior tree.
        if (behaviorTree)
            if (enemyType == 1 || enemyType == 2 || enemyType == 4 || enemyType == 5 || enemyType == 6 || enemyType == 3)
            {
                //巡逻敌人
                SharedInt state = behaviorTree.GetVariable("m_aiState") as SharedInt;
                // Any other state leaves the tree untouched, so a hit during state 7 does not
                // restart its timers.
                if (state.Value == 1 || state.Value == 11 || state.Value == 12)
                {
                    // This is written before m_aiState is set to 7 below, so the previous state
                    // stays recorded.
                    behaviorTree.SetVariableValue("m_lastAiState", state.Value);
                    behaviorTree.SetVariableValue("m_aiRandom", 0f);
                    behaviorTree.SetVariableValue("m_aniTime", 0f);
                    behaviorTree.SetVariableValue("m_aiTime", 0f);
                    behaviorTree.SetVariableValue("m_aiState", 7);
                    behaviorTree.SetVariableValue("m_hit", iscrit);
                }
            }
    }

    public static void DeadHand(EnemyModel enemyModel)
    {
        if (enemyModel.enemy_type == 9)
        {//最后一关
            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, enemyModel);
        }
        else if (enemyModel.enemy_type == 11)
        {//酒馆老大
            CountDownCtrl.Instance.CloseAll();
            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, enemyModel);
        }
        else if (enemyModel.enemy_type == 8 || enemyModel.enemy_type == 10)
        {//最终大boss和酒馆内杀人犯
            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, enemyModel);
        }
        else if (enemyModel.enemy_type == 15 || enemyModel.enemy_type == 14 || enemyModel.enemy_type == 13)
        {//斧头boss，砍树boss，钳人boss（二阶boss不胜利）
            // Success is sent only outside infinite mode with GameMode 6. The boss UI is hidden
            // and m_TimeCount is reset in either case.
            if (GlobalData.CurModeType != EN_MODETYPE.E_Infinite && GameModeManager.GameMode == 6)
            {
                vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, enemyModel);
            }
            BattleUIManager.Instance.BossUIMgr.transform.gameObject.SetActive(false);
            enemyModel.BehaviorTree.SetVariableValue("m_TimeCount", 0f);
        }
        else if (enemyModel.enemy_type == 12)
        {
            // Type 12 reads SurrenderGo from its own tree and sets m_aiState to 3 on that object's
            // enemy.
            var go = ((SharedGameObject)(enemyModel.BehaviorTree.GetVariable("SurrenderGo"))).Value;
            go.GetComponent<EnemyModel>().BehaviorTree.SetVariableValue("m_aiState", 3);
        }
        // This runs after every branch, including types that match none of them.
        if (enemyModel.RpgGun)
        {
            enemyModel.RpgGun.RemoveProjectile();
        }
    }
}
