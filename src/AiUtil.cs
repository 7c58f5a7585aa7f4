/*
 * Drives a layered Animator through three integer parameters: "states" for the base layer,
 * "upstates" for layer 1 and "upstates2" for layer 2. Each one is set from an enum, and the enum's
 * numeric value is what gets written. Setters write only when the value changes. For timed
 * upper-body actions they also start a coroutine that waits the duration in m_timers and then
 * writes Empty back. The Is... checks either compare the parameter or ask the matching layer
 * whether its current state has a given name. Instance and m_timers are set in Awake, so callers
 * need Awake to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class AiUtil : MonoBehaviour {
    /// <summary>
    /// These are the integers written to "states"; the explicit values leave gaps, so Crouch_Aimed
    /// is 7, Idle is 13 and Machi_Idle is 14.
    /// </summary>
    public enum EN_StatusEffect{
        Empty = 0,Walk,Run,Rpg_Aimed,Stand_Aimed ,
        Crouch_Aimed = 7,Idle = 13,Machi_Idle
        
    }

    /// <summary>
    /// These are the values written to "upstates" or "upstates2"; after Fire = 2 the rest count up,
    /// so GrenadeFire is 4, Light 5, Heavy 6, Aim 7 and CrouchReload 14, and inserting a member
    /// shifts every later value.
    /// </summary>
    public enum EN_UpStatusEffect {
        Empty = 0,Fire  = 2,GrenadeReady,GrenadeFire,Light,
        Heavy,Aim,Summon01,Summon02,Rpg_Aimed,Stand,
        Crouch,StandReload,CrouchReload
    }
    /// <summary>
    /// Duration in seconds of each timed upper-body status, keyed by its enum value; a status
    /// without an entry makes GetTime and the reset coroutines throw KeyNotFoundException.
    /// </summary>
    private Dictionary<int, float> m_timers;

    /// <summary>
    /// Full state names with a layer prefix, for the string overloads of IsStatus, IsUpStatus and
    /// IsUpStatus2.
    /// </summary>
    public static readonly string S_IDLE = "Base.Idle";
    public static readonly string S_WALK = "Base.Walk";
    public static readonly string S_RUN = "Base.Run";
    public static readonly string S_RPG_AIMED = "Base.RpgAimed";
    public static readonly string S_CROUCH_AIMED = "Base.CrouchAimed";
    public static readonly string S_STAND_AIMED = "Base.StandingAimed";

    public static readonly string S_fire_gun_right2 = "DownMask.fire_gun_right2";

    public static readonly string S_aim_crouch_grenade_right3 = "DownMask.aim_crouch_grenade_right3";
    public static readonly string S_fire_grenade_right4 = "DownMask.fire_grenade_right4";

    public static readonly string S_light5 = "DownMask2.light5";
    public static readonly string S_heavy6 = "DownMask2.heavy6";
    public static readonly string S_RELOAD_1 = "DownMask.Reload1";
    public static readonly string S_Empty20 = "DownMask2.Empty0";
    public static readonly string S_Empty0 = "DownMask.Empty0";

    /// <summary>
    /// Names of the animator integer parameters for the base layer and the two upper-body layers.
    /// </summary>
    public static readonly string S_STATES      = "states";
    public static readonly string S_UPSTATES    = "upstates";
    public static readonly string S_UPSTATES2   = "upstates2";

    private static AiUtil m_aiUtil;
    /// <summary>
    /// Returns the component whose Awake ran last, or null before any has run.
    /// </summary>
    public static AiUtil Instance() {
        return m_aiUtil;
    }
    void Awake () {
        m_aiUtil = this;
        if(m_timers == null) {
            m_timers = new Dictionary<int, float>();
            // Example: SetUpStates2 with Light waits 0.333 s before resetting to Empty, while
            // GrenadeFire's 1 s is used by SetEmpty on the other layer.
            m_timers.Add((int)EN_UpStatusEffect.Aim, 1f);
            m_timers.Add((int)EN_UpStatusEffect.Light, 0.333f);
            m_timers.Add((int)EN_UpStatusEffect.Heavy, 1.033f);
            m_timers.Add((int)EN_UpStatusEffect.GrenadeFire, 1);
            m_timers.Add((int)EN_UpStatusEffect.Summon01, 1);
            m_timers.Add((int)EN_UpStatusEffect.Summon02, 1.667f);
            m_timers.Add((int)EN_UpStatusEffect.Stand, 1);
            m_timers.Add((int)EN_UpStatusEffect.Crouch, 1);
            m_timers.Add((int)EN_UpStatusEffect.CrouchReload, 1.467f);
            m_timers.Add((int)EN_UpStatusEffect.StandReload, 1.1f);
        }
	}

    //-------------------------
    // Lower body
    //-------------------------
    public void SetStates(Animator animator, EN_StatusEffect status) {
        // The write is skipped when the parameter already holds the value.
        int v = (int)status;
        if(animator.GetInteger(S_STATES) != v) {
            animator.SetInteger(S_STATES, v);
        }
    }

    /// <summary>
    /// Compares the requested value, not the state the layer is actually playing, so right after
    /// SetStates this is true even while a transition is still blending.
    /// </summary>
    public bool IsStatus(Animator animator, EN_StatusEffect status) {
        bool result = false;
        int v = (int)status;
        if(animator.GetInteger(S_STATES) == v) {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Checks layer 0's current state by full name such as S_IDLE; during a transition the current
    /// state is the one being left.
    /// </summary>
    public bool IsStatus(Animator animator, string status) {
        return animator.GetCurrentAnimatorStateInfo(0).IsName(status);
    }

    //-------------------------
    // Upper body 2
    //-------------------------
    public void SetUpStates2(Animator animator, EN_UpStatusEffect status) {
        int v = (int)status;
        if(animator.GetInteger(S_UPSTATES2) != v) {
            animator.SetInteger(S_UPSTATES2, v);
            // Only these six statuses reset themselves on this layer; any other stays set until
            // the caller changes it.
            if(status == EN_UpStatusEffect.CrouchReload || status == EN_UpStatusEffect.StandReload
                || status == EN_UpStatusEffect.Light || status == EN_UpStatusEffect.Heavy
                || status == EN_UpStatusEffect.Summon01 || status == EN_UpStatusEffect.Summon02) {
                // A coroutine started by name takes a single argument, so the animator and status
                // are packed into an object array.
                StartCoroutine("SetEmpty2", new object[] { animator, status});
            }
        }
    }

    /// <summary>
    /// Unpacks the array built in SetUpStates2, waits the status's duration (Heavy: 1.033 s), then
    /// writes Empty. The reset is unconditional, so a status set during the wait is replaced too;
    /// Empty itself starts no new coroutine.
    /// </summary>
    IEnumerator SetEmpty2(object o) {
        object[] array = o as object[];
        Animator animator = array[0] as Animator;
        EN_UpStatusEffect status = (EN_UpStatusEffect)array[1];

        yield return new WaitForSeconds(m_timers[(int)status]);
        SetUpStates2(animator, EN_UpStatusEffect.Empty);
    }
    /// <summary>
    /// Returns the m_timers duration and throws for statuses with no entry, such as Fire or Empty.
    /// </summary>
    public float GetTime(EN_UpStatusEffect status) {
        return m_timers[(int)status];
    }
    public bool IsUpStatus2(Animator animator, EN_UpStatusEffect status) {
        bool result = false;
        int v = (int)status;
        if(animator.GetInteger(S_UPSTATES2) == v) {
            result = true;
        }
        return result;
    }
    /// <summary>
    /// Looks at layer 2, the layer driven by "upstates2".
    /// </summary>
    public bool IsUpStatus2(Animator animator, string status) {
        return animator.GetCurrentAnimatorStateInfo(2).IsName(status);
    }

    public void SetUpStates(Animator animator, EN_UpStatusEffect status) {
        int v = (int)status;
        if(animator.GetInteger(S_UPSTATES) != v) {
            animator.SetInteger(S_UPSTATES, v);
            // Only GrenadeFire resets automatically on this layer, after its 1 s entry.
            if(status == EN_UpStatusEffect.GrenadeFire) {
                StartCoroutine("SetEmpty", new object[] { animator, status });
            }
        }
    }

    /// <summary>
    /// Same unpacking and delayed reset as SetEmpty2, but writes Empty to "upstates".
    /// </summary>
    IEnumerator SetEmpty(object o) {
        object[] array = o as object[];
        Animator animator = array[0] as Animator;
        EN_UpStatusEffect status = (EN_UpStatusEffect)array[1];
        yield return new WaitForSeconds(m_timers[(int)status]);
        SetUpStates(animator, EN_UpStatusEffect.Empty);
    }

    /// <summary>
    /// Looks at layer 1, the layer driven by "upstates".
    /// </summary>
    public bool IsUpStatus(Animator animator, string status) {
        return animator.GetCurrentAnimatorStateInfo(1).IsName(status);
    }
    public bool IsUpStatus(Animator animator, EN_UpStatusEffect status) {
        bool result = false;
        int v = (int)status;
        if(animator.GetInteger(S_UPSTATES) == v) {
            result = true;
        }
        return result;
    }
}
