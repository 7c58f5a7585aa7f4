/*
 * Behavior Designer tasks that drive ordinary enemies and a boss shooter: patrol point choice,
 * aim, hit, idle and summon animations, weapon setup and firing, camera actions, and resets. Most
 * tasks cache the EnemyModel (and its Animator or NavMeshAgent) in OnAwake, then do one short
 * action per OnUpdate and return Success. Tasks pass data through variables on the Owner tree:
 * AcMoveToNext writes m_nextTarget, which MoveToPointByType and AcPlayAim read. Several tasks read
 * m_rpg_target, and animation tasks write m_aiTime. The global m_allNextTarget list is shared by
 * every enemy, so patrol choices made by one enemy change the candidates left for the others.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// Picks this enemy's next patrol point from a window of points after its current one, skipping
    /// points another enemy has already claimed, then records the claim in the shared global list.
    /// </summary>
    [TaskCategory("Enemy")]
    public class AcMoveToNext : Action
    {
        //所有巡逻点 负责公共管理
        private SharedVec3List m_allTarget;

        //所有敌人的下一个目标点 都能看的到
        private SharedVec3List m_allNextTarget;

        /// <summary>
        /// Holds this enemy's current target; its value anchors the search window and is the claim
        /// released from the global list when a new point is chosen.
        /// </summary>
        private SharedVector3 m_nextTarget;

        //此敌人的寻路
        private EnemyModel m_enemyModel;
        /// <summary>
        /// m_allNextTarget comes from the global variables, so every tree sees the same list; the
        /// other two are this tree's own variables. A missing or mistyped variable makes the
        /// as-cast yield null.
        /// </summary>
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_allNextTarget = GlobalVariables.Instance.GetVariable("m_allNextTarget") as SharedVec3List;
            m_allTarget = Owner.GetVariable("m_allTarget") as SharedVec3List;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
        }

        public override TaskStatus OnUpdate()
        {
            GetNextTarget();
            return TaskStatus.Success;
        }

        //从所有可用的点 获取下一个目标点
        private void GetNextTarget()
        {
            // At this moment the global list still holds this enemy's own current point, so that
            // point is excluded from the candidates as well.
            List<Vector3> m_getTarget = GetOtherTarget();        //有可能BUG影响 因为先判断和赋值后更新空位

            Vector3 t_nextTarget;
            // When every windowed point is claimed, the pick falls back to the full patrol list,
            // so two enemies can end up sharing a point.
            if (m_getTarget.Count > 0)
            {
                t_nextTarget = Utility.RandomObject(m_getTarget);     //获取的同时会释放 update中会相互影响
            }
            else
            {
                t_nextTarget = Utility.RandomObject(m_allTarget.Value);
            }

            // List.Remove drops only the first matching entry and does nothing if the old value
            // was never added, such as Vector3.zero after ResetBossShooterData.
            m_allNextTarget.Value.Remove(m_nextTarget.Value);
            m_allNextTarget.Value.Add(t_nextTarget);

            // Writes both the tree variable and EnemyModel.NextTarget, so tree tasks and the model
            // see the same destination.
            Owner.SetVariableValue("m_nextTarget", t_nextTarget);
            m_enemyModel.NextTarget = t_nextTarget;
        }

        //获取剩余点可创建
        private List<Vector3> GetOtherTarget()
        {
            List<Vector3> TotalTarget = new List<Vector3>();
            // The window starts three past the current index but never later than Count - 5, so at
            // least five points stay in play when the list has five or more. With 10 points and
            // the current at index 2: min(5, 5) = 5, giving indices 5 to 9. With the current at
            // index 7: min(10, 5) = 5. A current point that is not in the list gives IndexOf -1,
            // so the start is min(2, 5) = 2. With 4 points the start is min(…, -1), which Max
            // raises to 0.
            int idx = Mathf.Min(m_allTarget.Value.IndexOf(m_nextTarget.Value) + 3, m_allTarget.Value.Count - 5);
            idx = Mathf.Max(0, idx);
            for (int i = idx; i < m_allTarget.Value.Count; i++)
            {
                TotalTarget.Add(m_allTarget.Value[i]);
            }

            // Strips every point claimed by any enemy. Each Remove deletes a single occurrence,
            // which covers all of them unless the patrol list itself holds duplicates.
            for (int i = 0; i < m_allNextTarget.Value.Count; i++)
            {
                TotalTarget.Remove(m_allNextTarget.Value[i]);
            }

            return TotalTarget;
        }

    }
}



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// Chooses a standing or crouched aim pose at random, using a different crouch probability for
    /// firing than for plain aiming, and stores the pose in m_stand.
    /// </summary>
    [TaskCategory("Enemy")]
    public class AcPlayAim : Action
    {
        private EnemyModel m_enemyModel;

        private Animator m_animator;

        /// <summary>
        /// Set in the tree inspector; it selects the firing branch, which consults cover, or the
        /// plain aiming branch.
        /// </summary>
        public bool fire;

        public int m_rpg;

        /// <summary>
        /// Maps patrol points to their Blindage, used to check whether the point being moved to has
        /// cover.
        /// </summary>
        private SharedDicVec3 m_dicVec3;

        private SharedVector3 m_nextTarget;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
            m_dicVec3 = Owner.GetVariable("m_allTargetDic") as SharedDicVec3;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
        }

        public override TaskStatus OnUpdate()
        {
            // Random.Range with floats returns a value from -0.3 to 0.3 inclusive; it is rerolled
            // every time this task runs.
            Owner.SetVariableValue("m_r_aim", Random.Range(-0.3f, 0.3f));
            PlayAim();
            return TaskStatus.Success;
        }

        private void PlayAim()
        {
            Blindage targetBlindage;
            // If the target point is not a key, TryGetValue returns false and targetBlindage is
            // null. The && check below short-circuits, so the null is never dereferenced.
            bool shotInBlindage = m_dicVec3.Value.TryGetValue(m_nextTarget.Value, out targetBlindage);

            //播开枪瞄准。
            if (fire)
            {
                // When firing, crouching is possible only at a point whose blindage layer is
                // Layers.Empty. There, shot_crouch is the crouch chance: with 0.25, about one shot
                // in four is crouched.
                if (shotInBlindage && targetBlindage.layer == Layers.Empty)
                {
                    if (Random.Range(0.0f, 1.0f) < m_enemyModel.shot_crouch)
                        CrouchAim();
                    else
                        StandAim();
                }
                else
                {
                    StandAim();
                }
            }
            //播瞄准。
            else
            {
                // When not firing, aim_crouch alone decides, whatever the cover at the target
                // point.
                if (Random.Range(0.0f, 1.0f) < m_enemyModel.aim_crouch)
                    CrouchAim();
                else
                    StandAim();
            }
        }

        //站立瞄准
        private void StandAim()
        {
            // Both pose methods also cross-fade the DownMask and DownMask2 layers to Empty0, so
            // any previous overlay on those layers is faded out along with the pose change.
            Owner.SetVariableValue("m_stand", 0);     //立正

            m_animator.CrossFade("Base Layer.StandingAimed", 0.1f);
            m_animator.CrossFade("DownMask.Empty0", 0.1f);
            m_animator.CrossFade("DownMask2.Empty0", 0.1f);
        }

        //蹲下瞄准
        private void CrouchAim()
        {
            Owner.SetVariableValue("m_stand", 1);       //蹲下

            m_animator.CrossFade("Base Layer.CrouchAimed", 0.1f);
            m_animator.CrossFade("DownMask.Empty0", 0.1f);
            m_animator.CrossFade("DownMask2.Empty0", 0.1f);
        }
    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //可挂私有 节点播放相机动画  并且广播给其他脚本
    [TaskCategory("Enemy/Common")]
    public class AcPlayCameraAction : Action
    {
        /// <summary>
        /// Clip name and camera transform are set in the tree; each run passes their current values
        /// to CameraManager and succeeds without waiting for the clip.
        /// </summary>
        [SerializeField]
        SharedString m_Clipname;

        [SerializeField]
        SharedTransform m_CameraTra;

        public override void OnAwake()
        {
            
        }      


        public override TaskStatus OnUpdate()
        {
            CameraManager.GetInstance().PlayCamAnimation(m_Clipname.Value,m_CameraTra.Value);

            return TaskStatus.Success;
        }
    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlayEffectVoice: Action
    {
        private EnemyModel m_enemyModel;

        private TaskStatus ret;

        [SerializeField]
        SharedString m_voiceName;

        [SerializeField]
        SharedInt m_playTimes;

        [SerializeField]
        SharedBool m_IsPlay;

        [SerializeField]
        SharedFloat m_DelayTime;

        public override void OnAwake()
        {
            m_enemyModel = transform.GetComponent<EnemyModel>();
        }     

        public override TaskStatus OnUpdate()
        {
            // When m_IsPlay is false, the sound is stopped by name instead, so one task type can
            // both start and stop a voice.
            if (m_IsPlay.Value == true)
            {     
                // Any m_playTimes above 1 passes the literal 2 as the count, so a setting of 5
                // still passes 2. A value of 1 or less takes the single-play call.
                if (m_playTimes.Value > 1)
                {
                    AudioMusicManager.PlayEffectByIDSpecityTimes(m_enemyModel.Audio, m_voiceName.Value, 2, m_DelayTime.Value);                   
                }
                else
                {
                    AudioMusicManager.PlayEffectByID(m_voiceName.Value, m_enemyModel.Audio,m_DelayTime.Value,false);                  
                }
            }
            else
            {
                AudioMusicManager.StopEffectByID(m_voiceName.Value);
            }

            return TaskStatus.Success;
        }
    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlayHit: Action
    {
        private Animator m_animator;
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
        }

        public override TaskStatus OnUpdate()
        {
            PlayHit();
            return TaskStatus.Success;
        }

        //后仰播放不同状态后仰.
        private void PlayHit()
        {
            float aiTime;

            // Reads m_hit fresh on every run. A value of 1 or more plays the heavy reaction, and
            // anything lower plays the light one.
            if ((Owner.GetVariable("m_hit") as SharedInt).Value >= 1)
            {
                m_animator.CrossFade("DownMask2.heavy6", 0.1f);
                aiTime = 1.1f;
                // m_aiTime stores the time the reaction ends: a heavy hit at Time.time 20 stores
                // 21.1, and a light hit stores 20.4.
                Owner.SetVariableValue("m_aiTime", Time.time + aiTime);
            }
            else
            {
                m_animator.CrossFade("DownMask2.light5", 0.1f);
                var aiTime2 = 0.4f;
                Owner.SetVariableValue("m_aiTime", Time.time + aiTime2);
            }
        }
    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlayIdle : Action
    {
        private EnemyModel m_enemyModel;
        private Animator m_animator;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
        }

        public override TaskStatus OnUpdate()
        {
            PlayIdle();
            return TaskStatus.Success;
        }

        /// <summary>
        /// 播放待机动画.
        /// </summary>
        private void PlayIdle()
        {
            // The base layer blends over 0.5 seconds while the DownMask layer clears faster, over
            // 0.1 seconds.
            m_animator.CrossFade("Base Layer.Idle", 0.5f);
            m_animator.CrossFade("DownMask.Empty0", 0.1f);
        }
    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlayMachiIdle : Action
    {
        private EnemyModel m_enemyModel;
        private Animator m_animator;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
        }

        public override TaskStatus OnUpdate()
        {
            PlayIdle();
            return TaskStatus.Success;
        }

        /// <summary>
        /// 播放机枪手待机动画.
        /// </summary>
        private void PlayIdle()
        {
            // Same layering as the plain idle task, but with the machine-gunner's standing clip on
            // the base layer.
            m_animator.CrossFade("Base Layer.stand_jiqiang", 0.5f);
            m_animator.CrossFade("DownMask.Empty0", 0.1f);
        }
    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlayMachiWalk : Action
    {
        private EnemyModel m_enemyModel;
        private Animator m_animator;
        private NavMeshAgent m_agent;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
            m_agent = m_enemyModel.NavMeshAgent;
        }

        public override TaskStatus OnUpdate()
        {
            PlayWalk();
            return TaskStatus.Success;
        }

        /// <summary>
        /// 播放机枪手走路动画.
        /// </summary>
        private void PlayWalk()
        {
            m_animator.CrossFade("Base Layer.Walk", 0.5f);
            m_animator.CrossFade("DownMask.Empty0", 0.1f);
            // Walks at a quarter of the model speed: an Enemy_speed of 4 gives an agent speed of
            // 1.
            m_agent.speed = m_enemyModel.Enemy_speed / 4;        //走路很慢
            // The agent is re-enabled because AcStop and the flash move in MoveToPointByType leave
            // it disabled.
            if (!m_agent.enabled)
                m_agent.enabled = true;
        }

    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlayRpgAim : Action
    {
        private EnemyModel m_enemyModel;

        private Animator m_animator;

        public bool fire;

        public int m_rpg;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
        }

        public override TaskStatus OnUpdate()
        {
            // Same random offset as AcPlayAim, but the pose is always the RPG aim, with no crouch
            // choice.
            Owner.SetVariableValue("m_r_aim", Random.Range(-0.3f, 0.3f));
            RpgAim();
            return TaskStatus.Success;
        }

        private void RpgAim()
        {
            m_animator.CrossFade("Base Layer.RpgAimed", 0.1f);
            m_animator.CrossFade("DownMask.Empty0", 0.1f);
            m_animator.CrossFade("DownMask2.Empty0", 0.1f);
        }
    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlaySummon : Action
    {
        private Animator m_animator;
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
        }

        public override TaskStatus OnUpdate()
        {
            PlaySummon();
            return TaskStatus.Success;
        }

        //播放召唤动作.
        private void PlaySummon()
        {
            // The integer overload of Random.Range excludes the maximum, giving 0 to 99. That
            // yields 30 values for the first gesture, 30 for the second and 40 for none.
            int randomIndex = Random.Range(0, 100);

            //根据索索引 直接播指定的动作.
            if (randomIndex < 30)           //30%几率
            {
                m_animator.CrossFade("DownMask2.gesture_summon01", 0.5f);
                // The first gesture holds the AI for 1.0 second, and the second below holds it for
                // 1.7 seconds.
                var aiTime = 0.1f + 0.9f;
                Owner.SetVariableValue("m_aiTime", Time.time + aiTime);
            }
            else if (randomIndex < 60)      //30%几率
            {
                m_animator.CrossFade("DownMask2.gesture_summon02", 0.5f);
                var aiTime = 0.1f + 1.6f;
                Owner.SetVariableValue("m_aiTime", Time.time + aiTime);
            }
            else                                    //40%几率
            {
                // With no gesture, m_aiTime is set to now, so nothing has to wait.
                Owner.SetVariableValue("m_aiTime", Time.time );
            }
        }
    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcRocketFire : Action
    {
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = transform.GetComponent<EnemyModel>();
        }      

        public override TaskStatus OnUpdate()
        {
            DoAttack();
            return TaskStatus.Success;
        }

        private void DoAttack()
        {
            // Without an RPG in hand the task silently does nothing and still succeeds, unlike
            // FireRPG, which logs an error.
            if (m_enemyModel.RpgGun != null)
            {
                //如果 手上有RPG 就开炮 没有就跳过火.
                SharedVector3 target = Owner.GetVariable("m_rpg_target") as SharedVector3;
                // The aim point comes from m_rpg_target; a missing variable makes the cast null.
                m_enemyModel.RpgGun.FireRPG(target.Value);
            }

        }
    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //用于随机到第一个点的 位置处理.
    [TaskCategory("Enemy/Common")]
    public class AcSetPosition : Action
    {
        [SerializeField]
        SharedTransform m_target;

        [SerializeField]
        SharedVector3 m_targetPos;

        private Transform m_transform;      //适用于敌人固定

        public override void OnAwake()
        {
            m_transform = transform;
        }

        public override void OnStart()
        {

        }

        public override TaskStatus OnUpdate()
        {
            // A set Transform wins and both its position and rotation are copied. Unity's
            // overloaded != also treats a destroyed transform as null, which falls through to the
            // vector branch.
            if (m_target.Value != null)
            {
                m_transform.position = m_target.Value.position;
                m_transform.eulerAngles = m_target.Value.eulerAngles;
            }
            else
            {
                // The fallback uses only the position vector and resets rotation to zero.
                m_transform.position = m_targetPos.Value;
                m_transform.eulerAngles = Vector3.zero;   //欧拉角 归0
            }

            return TaskStatus.Success;
        }
    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcStop : Action
    {
        private NavMeshAgent m_agent;

        public override void OnAwake()
        {
            // Takes the NavMeshAgent directly from the GameObject rather than through EnemyModel.
            m_agent = GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate()
        {
            // Disabling the agent halts navigation. AcPlayMachiWalk and the T_Move branch of
            // MoveToPointByType enable it again.
            m_agent.enabled = false;

            return TaskStatus.Success;
        }
    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcThrowGrend : Action
    {
        private Animator m_animator;

        private Vector3 m_target;

        private EnemyModel m_enemyModel;

        private Transform m_rhand;

        private Grenades m_gren;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
            m_rhand = m_enemyModel.Rhand.transform;
        }

        public override void OnStart()
        {
            // OnStart runs each time the task starts, so every execution spawns a fresh grenade at
            // the right hand before OnUpdate throws it.
            GameObject gren = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYGRENADE, m_rhand.position, Quaternion.Euler(0f, 0f, 0f));
            m_gren = gren.GetComponent<Grenades>();
            m_gren.initGrenades(m_rhand.gameObject, DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);
        }

        public override TaskStatus OnUpdate()
        {
            ScanForTarget();
            DoAttack();
            return TaskStatus.Success;
        }

        /// <summary>
        /// 设置投掷物出现的位置.
        /// </summary>
        private void ScanForTarget()
        {
            m_target = (Owner.GetVariable("m_rpg_target") as SharedVector3).Value;
        }

        private void DoAttack()
        {
            vp_GlobalEvent.Send(EventName.GRENDALERT);
            m_animator.CrossFade("DownMask.fire_grenade_right4", 0.1f);
            // Vector3.zero counts as no target. The alert event and the throw animation still
            // play, but the grenade is not thrown; ResetBossShooterData sets m_rpg_target to zero.
            if (m_target != Vector3.zero)
            {
                m_gren.ThrowGrenades(m_target);
            }

        }

    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //做时间统计用  最开始设置时间延迟 AIcontroller
    [TaskCategory("Enemy/BossShooter")]
    public class AcAimTime : Action
    {

        public override void OnAwake()
        {
        }      

        /// <summary>
        /// Returns Success immediately without touching any state.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //镜头动作播放
    [TaskCategory("Enemy/BossShooter")]
    public class AcCameraAct : Action
    {
        [SerializeField]
        public SharedInt m_ActionID;

        //创建相机动作
        public override TaskStatus OnUpdate()
        {
            // In E_Infinite mode no camera action is created. IsCamMoveDone reports success at
            // once in that mode, so a tree pairing the two does not stall.
            if (GlobalData.CurModeType != EN_MODETYPE.E_Infinite)
            {
                // The camera action is created before it is played.
                CameraManager.GetInstance().CreateCamera(m_ActionID.Value, null);

                CameraManager.GetInstance().playCameraAction();
            }           

            return TaskStatus.Success;
        }
    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //激光技能开枪 shrapnelgun 被禁用
    [TaskCategory("Enemy/BossShooter")]
    public class AcCreateShrapnelGun : Action
    {
        private EnemyModel m_enemyModel;

        [SerializeField]
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        //可挂initRPG脚本挂件 但是在BOSS射击节点挂 可能会影响其他地方逻辑.
        public override TaskStatus OnUpdate()
        {
            InitRPGOnHand();
            return TaskStatus.Success;
        }

        /// <summary>
        /// 在手上初始化RPG.
        /// </summary>
        private void InitRPGOnHand()
        {
            // initShrapnelGun is called first; only if it leaves a ShrapnelGun on the model is the
            // gun activated and bound to the right hand, explosion damage type and item data.
            m_enemyModel.initShrapnelGun();
            if (m_enemyModel.ShrapnelGun!=null)
            {
                m_enemyModel.ShrapnelGun.gameObject.SetActive(true);
                m_enemyModel.ShrapnelGun.InitShrapnelGun(m_enemyModel.Rhand.gameObject, DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);
            }
            else
            {
                LogSystem.Logger.LogError("get RPG Component failed!!");
            }

        }

    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //激光技能结束，销毁枪械.
    [TaskCategory("Enemy/BossShooter")]
    public class AcDestoryShrapnel : Action
    {
        private EnemyModel m_enemyModel;

        private Animator m_animator;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            DestroyOnHand();
            return TaskStatus.Success;
        }

        /// <summary>
        /// 在手上销毁Rcket.
        /// </summary>
        private void DestroyOnHand()
        {
            ShrapnelGun m_rpg = m_enemyModel.ShrapnelGun;
            if (m_rpg != null)
            {
                // The gun's own cleanup runs first, and then the object is only deactivated, not
                // destroyed.
                m_rpg.ShrapnelDestoryByCustom();            //大致意思是音频提前销毁.
                m_rpg.gameObject.SetActive(false);
            }
            else
            {
                LogSystem.Logger.LogError("get Shrapnel Component failed!!");
            }
        }

    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //激光技能开枪
    [TaskCategory("Enemy/BossShooter")]
    public class AcFireShrapnel : Action
    {
        private EnemyModel m_enemyModel;

        [SerializeField]
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            FireRPGOnHand();
            return TaskStatus.Success;
        }

        /// <summary>
        /// 在手上开炮的。已经openfire了，会自动出发开炮的。
        /// </summary>
        private void FireRPGOnHand()
        {
            
            // The target is read from m_rpg_target at the moment of firing, so it must be set
            // before this task runs.
            if (m_enemyModel.ShrapnelGun != null)
            {
                SharedVector3 target = Owner.GetVariable("m_rpg_target") as SharedVector3;
                m_enemyModel.ShrapnelGun.FireShrapnel(target.Value);                                                                        

            }
            else
            {
                LogSystem.Logger.LogError("get RPG Component failed!!");
            }
        }
    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //打开关闭激光 收尾工作.
    [TaskCategory("Enemy/BossShooter")]
    public class AcShowLaser : Action
    {
        private EnemyModel m_enemyModel;

        [SerializeField]
        private bool m_IsShowLaser;

        [SerializeField]
        private bool m_IsShowEffect;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // The two flags act independently. Each maps to 1 to show or -1 to hide on the
            // shooter, so laser and fire effect can be switched separately.
            if(m_IsShowLaser == true)    //开始时
            {
                m_enemyModel.Shooter.ShowLaser(1);
            }
            else
            {
                m_enemyModel.Shooter.ShowLaser(-1);
            }
        
            if (m_IsShowEffect == true)    //开始时
            {
                m_enemyModel.Shooter.ShowFireEffect(1);                    
            }
            else
            {
                m_enemyModel.Shooter.ShowFireEffect(-1);             
            }
     
            return TaskStatus.Success;
        }
    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //开关枪与否 废弃
    [TaskCategory("Enemy/BossShooter")]
    public class AcShowWeapon : Action
    {
        //是否显示武器
        [SerializeField]
        public bool m_IsShowGun;

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //用判断子节点的方式替换掉了 此函数
    [TaskCategory("Enemy/BossShooter")]
    public class CheckSkillID : Action
    {
        private EnemyModel m_enemyModel;

        private float m_CheckskillType;

        [SerializeField]
        public SharedFloat m_skillType;

        [SerializeField]
        public SharedString m_skillStr;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {


            // Reads the skill_type value of the named skill and compares it exactly with
            // m_skillType. 2.0 against 2.0 succeeds, while any difference, however small, returns
            // Failure.
            m_CheckskillType = m_enemyModel.GetSkillFloatValue(m_skillStr.ToString(), "skill_type");
            if (m_skillType.Value.Equals(m_CheckskillType))
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}







namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //boss激光攻击用
    [TaskCategory("Enemy/BossShooter")]
    public class DestoryRPG : Action
    {
        private EnemyModel m_enemyModel;

        private Animator m_animator;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            DestroyRPGOnHand();
            return TaskStatus.Success;
        }

        /// <summary>
        /// 在手上销毁Rcket.
        /// </summary>
        private void DestroyRPGOnHand()
        {
            // The RPG object is deactivated after its custom cleanup rather than destroyed, so
            // InitRPG can activate the same object again.
            RPGGun m_rpg = m_enemyModel.RpgGun;
            if (m_rpg != null)
            {
                m_rpg.RPGDestoryByCustom();            //大致意思是音频提前销毁.
                m_rpg.gameObject.SetActive(false);
            }
            else
            {
                LogSystem.Logger.LogError("get RPG Component failed!!");
            }
        }
    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class FireRPG : Action
    {
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            FireRPGOnHand();
            return TaskStatus.Success;
        }

        /// <summary>
        /// 在手上开炮的。
        /// </summary>
        private void FireRPGOnHand()
        {
            // Fires at m_rpg_target when an RPG is present, and otherwise logs an error but still
            // returns Success.
            if (m_enemyModel.RpgGun != null)
            {
                SharedVector3 target = Owner.GetVariable("m_rpg_target") as SharedVector3;
                m_enemyModel.RpgGun.FireRPG(target.Value);
            }
            else
            {
                LogSystem.Logger.LogError("get RPG Component failed!!");
            }
        }
    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class GetSkillParam : Action
    {
        private EnemyModel m_enemyModel;

        [SerializeField]
        SharedString m_skillId;

        [SerializeField]
        string m_param;

        [SerializeField]
        SharedFloat m_targetParam;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // Looks up m_param for the given skill id and writes the float into m_targetParam,
            // where later tasks in the tree can read it.
            m_targetParam.SetValue(m_enemyModel.GetSkillFloatValue(m_skillId.Value.ToString(), m_param));

            return TaskStatus.Success;
        }
    }
}



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //boss激光攻击用
    [TaskCategory("Enemy/BossShooter")]
    public class InitRPG : Action
    {
        private EnemyModel m_enemyModel;

        //可挂initRPG脚本挂件 但是在BOSS射击节点挂 可能会影响其他地方逻辑.
        [SerializeField]
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            InitRPGOnHand();
            return TaskStatus.Success;
        }

        /// <summary>
        /// 在手上初始化RPG.
        /// </summary>
        private void InitRPGOnHand()
        {
            // Unlike AcCreateShrapnelGun, nothing is created here: an existing RpgGun is only
            // activated and bound to the right hand, and a missing one is just logged.
            if (m_enemyModel.RpgGun != null)
            {
                m_enemyModel.RpgGun.gameObject.SetActive(true);
                m_enemyModel.RpgGun.initRPG(m_enemyModel.Rhand.gameObject, DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);
            }
            else
            {
                LogSystem.Logger.LogError("get RPG Component failed!!");
            }

        }

    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //播放镜头动作的时候可 判断镜头动作是否结束
    //做条件 节点使用
    [TaskCategory("Enemy/BossShooter")]
    class IsCamMoveDone : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            // Returns Failure while CameraManager reports the camera action as unfinished, so the
            // tree can keep checking this condition. E_Infinite mode always passes, matching
            // AcCameraAct, which plays nothing in that mode.
            if(GlobalData.CurModeType != EN_MODETYPE.E_Infinite)
            {
                if (CameraManager.GetInstance().GetActionIsOver())
                    return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //从战斗1模式下开始 想要瞬间移动 需要加条件 删除代理脚本
    [TaskCategory("Enemy/BossShooter")]
    public class MoveToPointByType: Action
    {
        //移动参数类型
        public enum MoveType
        {
            T_Flash,

            T_Move
        }
     
        //寻路Ag
        private NavMeshAgent m_agent;
        private EnemyModel m_enemyModel;
        private SharedVector3 m_nextPoint;

        [SerializeField]
        public MoveType m_moveType;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_agent = GetComponent<NavMeshAgent>();        
        }

        //移动类型分两种情况  有一个基本移动
        public override TaskStatus OnUpdate()
        {
            switch(m_moveType)
            {
                // A flash sets the transform directly to m_nextTarget. The agent then ends
                // disabled, so a later walk task has to enable it again.
                case MoveType.T_Flash:
    
                        m_nextPoint = Owner.GetVariable("m_nextTarget") as SharedVector3;
                        m_enemyModel.transform.position = m_nextPoint.Value;
                        m_agent.enabled = true;                    //必须打开，否则无法进行导航的位置设置
                        m_agent.SetDestination(m_nextPoint.Value);       //用此方法设置了导航点                                  
                        m_agent.enabled = false;                    //设定完 直接开始  不要走动画
                    break;
                case MoveType.T_Move:
                // Any value other than T_Flash walks at the full Enemy_speed, compared with the
                // quarter speed of the machine-gunner walk.
                default:
                        m_agent.speed = m_enemyModel.Enemy_speed;
                        m_agent.enabled = true;
                        m_nextPoint = Owner.GetVariable("m_nextTarget") as SharedVector3;
                        m_agent.SetDestination(m_nextPoint.Value);
                    break;
            }
    
            return TaskStatus.Success;
        }
    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //清除敌人所有数据
    [TaskCategory("Enemy/BossShooter")]
    class ResetBossShooterData : Action
    {
        public override TaskStatus OnUpdate()
        {
            // Returns every boss tree variable listed here to zero or false. A zero m_nextTarget
            // makes AcMoveToNext's IndexOf return -1 unless zero is a patrol point, and a zero
            // m_rpg_target stops AcThrowGrend from throwing.
            Owner.SetVariableValue("m_nextTarget", Vector3.zero);       //自己的随机目标点    
            Owner.SetVariableValue("m_lastTarget", Vector3.zero);        //自己上次的目标点，用于重新寻找新的目标点
            Owner.SetVariableValue("m_preTarget", Vector3.zero);          //射击前进入火力点

            //计数器
            Owner.SetVariableValue("m_currentBulletCount", 0);     //射击游击当前所有子弹发射数量
            Owner.SetVariableValue("m_actionRandom", 0f);          //每一个动作持续的时间
            Owner.SetVariableValue("m_changeRandom", 0f);

            //如果连续两次游击的太近了，则当前再游击一次时间为上次射击加上本次5秒
            Owner.SetVariableValue("m_lastOtherTime", 0f);             //当前AI射击状态持续时间 实际播放状态开始AI进入时间
            Owner.SetVariableValue("m_aiState", 0);                 //判断当前AI状态
            Owner.SetVariableValue("m_ActType", 0);                 //当前状态记播放的动画动作
            Owner.SetVariableValue("m_TimeCount", 0f);              //仅做统计由于版本更新，未用到

            Owner.SetVariableValue("m_ActTimes", 0);                 //每次播放动作的次数
            Owner.SetVariableValue("m_rpg_target", Vector3.zero);          //自动找最近的方块作为目标点
            Owner.SetVariableValue("m_r_aim", 0f);                 //0.3没用到先记录着

            Owner.SetVariableValue("m_ActRandParam", 0f);            //每种随机动作状态的实际随机值
            Owner.SetVariableValue("m_RandomAction", 0f);            //随机动作范围
            Owner.SetVariableValue("m_RandomMin", 0f);                
            Owner.SetVariableValue("m_RandomMax", 0f);

            Owner.SetVariableValue("m_AimTime", 0f);             //瞄准时间
            Owner.SetVariableValue("m_TimeCountParam", 0f);              
            Owner.SetVariableValue("m_EnterState", 0);                 

            Owner.SetVariableValue("m_AttackMove", false);  //开枪时移动
            return TaskStatus.Success;
        }
    }

}





namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    //在模型出问题的时候 切换动画会出问题。加载为一个树节点，查看模型是否出问题
    public class SetRoleVisible : Action
    {
        private EnemyModel m_enemyModel;

        [SerializeField]
        public bool IsShowRole;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // Searches the scene by name on every run; the move happens only when that object
            // exists and has a SkinnedMeshRenderer.
            GameObject tempObj = GameObject.Find("m007_sqs");
            if (tempObj && tempObj.GetComponent<SkinnedMeshRenderer>())
            {       

                if(IsShowRole)
                {
                    // Moves are relative, 1000 units up or down. Two runs with the same flag stack
                    // to 2000, so the position returns only when the flags alternate.
                    m_enemyModel.gameObject.transform.position = m_enemyModel.gameObject.transform.position + Vector3.up * 1000;
                }
                else
                {
                    m_enemyModel.gameObject.transform.position = m_enemyModel.gameObject.transform.position - Vector3.up * 1000;
                }
            }

            return TaskStatus.Success;
        }
    }
}




namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    //用于播放技能特效
    [TaskCategory("Enemy/BossShooter")]
    public class ShowEffect : Action
    {
        private CommomEffect m_effect;

        [SerializeField]
        public bool m_IsShow;

        [SerializeField]
        public SharedInt m_effectID;

        public override void OnAwake()
        {
            m_effect = new CommomEffect();
        }

        public override TaskStatus OnUpdate()
        {
            // Each run calls CreateEffect on the instance made in OnAwake, then ShowEffect with
            // m_IsShow and a 0 argument.
            m_effect.CreateEffect(transform, m_effectID.Value);
            m_effect.ShowEffect(m_IsShow, 0f);

            return TaskStatus.Success;
        }
    }
}



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class CrossFadeAnimByName : Action
    {
        public string m_AnimName;

        public float m_TransitionTime;

        private EnemyModel m_enemyModel;

        private Animator m_animator;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
        }


        public override TaskStatus OnUpdate()
        {
            // Name and transition time come from the inspector. The task returns whatever the base
            // Action's OnUpdate returns, rather than an explicit Success as the other tasks do.
            m_animator.CrossFade(m_AnimName, m_TransitionTime);

            return base.OnUpdate();
        }

    }
}
