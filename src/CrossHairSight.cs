/*
 * Tracks what a ray from this transform along its forward axis hits and publishes the result.
 * ScanAim casts it every 0.1 s, and aimAssist casts it on left or right slip events with a
 * sideways offset. Each cast stores the hit point and layer, which others read through the
 * GETSIGHTPOINT and ISFLOOR return events. When an enemy or crate is hit, the crosshair turns red
 * and SIGHTENEMY 1 goes to the hit's root; otherwise the crosshair turns white and 0 is sent.
 * aimAssist also nudges the camera toward the target.
 */
using UnityEngine;
using System;

public class CrossHairSight : MonoBehaviour
{
    CrosshairColorChange m_crossHairNode;
    RaycastHit m_hit;
    float sceenWidth = 1280;
    GameObject m_currentSightObject;
    Vector3 m_sightPoint;
    Int32 m_sightName;
    CameraRootController m_camera;
    PlayerData m_playerData;

    void Awake()
    {
        vp_GlobalEventReturn<Vector3>.Register(EventName.GETSIGHTPOINT, new vp_GlobalCallbackReturn<Vector3>(GetSightPoint));
        vp_GlobalEventReturn<bool>.Register(EventName.ISFLOOR, new vp_GlobalCallbackReturn<bool>(IsFloor));
        vp_GlobalEvent<bool>.Register(EventName.UIRIGHTSLIP, new vp_GlobalCallback<bool>(aimAssist));
        vp_GlobalEvent<bool>.Register(EventName.UILEFTSLIP, new vp_GlobalCallback<bool>(aimAssist));
        vp_GlobalEventReturn<Transform>.Register(EventName.GETUISLIP, new vp_GlobalCallbackReturn<Transform>(GetSelf));
    }
    void OnDestroy()
    {
        // The new delegates equal the registered ones, since C# delegate equality compares target
        // and method.
        vp_GlobalEventReturn<Vector3>.Unregister(EventName.GETSIGHTPOINT, new vp_GlobalCallbackReturn<Vector3>(GetSightPoint));
        vp_GlobalEventReturn<bool>.Unregister(EventName.ISFLOOR, new vp_GlobalCallbackReturn<bool>(IsFloor));
        vp_GlobalEvent<bool>.Unregister(EventName.UIRIGHTSLIP, new vp_GlobalCallback<bool>(aimAssist));
        vp_GlobalEvent<bool>.Unregister(EventName.UILEFTSLIP, new vp_GlobalCallback<bool>(aimAssist));
        vp_GlobalEventReturn<Transform>.Unregister(EventName.GETUISLIP, new vp_GlobalCallbackReturn<Transform>(GetSelf));
        TimerUtil.CancelAll("aimAssist");
    }
    Transform GetSelf()
    {
        return this.transform;
    }
    void Start()
    {
        // First scan after 0.1 s, then repeating every 0.1 s.
        TimerUtil.InSchedule(0.1f, ScanAim, 0.1f);
        m_crossHairNode = GameObject.Find("Crosshair").GetComponent<CrosshairColorChange>();
        m_camera = vp_GlobalEventReturn<CameraRootController>.Send(EventName.GETCAMARE);
        m_currentSightObject = null;
        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
    }

    public void aimAssist(bool isLeft)
    {
        // Slip events are ignored unless the player data's m_IsFirst is set.
        if (!m_playerData.m_IsFirst)
            return;
        // The ray origin moves 0.15 units along world x, positive for a left slip.
        float aimX = isLeft ? 0.15f : -0.15f;
        Vector3 pos = new Vector3(transform.position.x + aimX, transform.position.y, transform.position.z);
        Ray ray = new Ray(pos, transform.forward);
        // The ray reaches up to 600 units and only sees PlayerBlockers layers.
        if (Physics.Raycast(ray, out m_hit, 600, Layers.Mask.PlayerBlockers))
        {
            m_sightPoint = m_hit.point;
            m_sightName = m_hit.collider.gameObject.layer;
            if (m_hit.collider != null)
            {
                if (m_hit.collider.gameObject.layer == Layers.Enemy || m_hit.collider.gameObject.layer == Layers.Crate)
                {
                    crossHairEnter();
                    // The camera nudge opposes the offset: for aimX 0.15 it is -0.15 * 20 / 1280 ≈
                    // -0.0023 on x.
                    Vector2 deltaSize = new Vector2(-aimX * 20 / sceenWidth, 0f);
                    m_camera.UpDateCameraRoot(deltaSize);
                    if (m_hit.collider.gameObject.layer == Layers.Enemy)
                    {
                        vp_GlobalEvent<System.Int32>.Send("GUIDE_FINISH", 6);
                        vp_GlobalEvent<System.Int32>.Send("GUIDE_START", 6);
                    }
                    return;
                }
            }
            crossHairExit();
            // RPG and Debris hits leave the crosshair white and push the sight point to 600 units
            // along the ray, as if nothing were hit; m_sightName still keeps that layer.
            if (m_hit.collider.gameObject.layer == Layers.RPG || m_hit.collider.gameObject.layer == Layers.Debris)
            {
                m_sightPoint = ray.GetPoint(600);
            }
        }
        else
        {
            // On a miss m_sightName keeps its previous value, so IsFloor reports the last layer
            // actually hit.
            crossHairExit();
            m_sightPoint = ray.GetPoint(600);
        }
    }

    private void ScanAim()
    {
        Ray ray = new Ray(transform.position, transform.forward);
        if (Physics.Raycast(ray, out m_hit, 600, Layers.Mask.PlayerBlockers))
        {
            m_sightPoint = m_hit.point;
            m_sightName = m_hit.collider.gameObject.layer;
            if (m_hit.collider != null)
            {
                if (m_hit.collider.gameObject.layer == Layers.Enemy || m_hit.collider.gameObject.layer == Layers.Crate)
                {
                    crossHairEnter();
                    if (m_hit.collider.gameObject.layer == Layers.Enemy)
                    {
                        vp_GlobalEvent<System.Int32>.Send("GUIDE_FINISH", 6);
                        vp_GlobalEvent<System.Int32>.Send("GUIDE_START", 6);
                    }
                    return;
                }
            }
            crossHairExit();
            if (m_hit.collider.gameObject.layer == Layers.RPG || m_hit.collider.gameObject.layer == Layers.Debris)
            {
                m_sightPoint = ray.GetPoint(600);
            }

        }
        else
        {
            crossHairExit();
            m_sightPoint = ray.GetPoint(600);
        }
    }

    void crossHairEnter()
    {
        m_currentSightObject = m_hit.collider.gameObject;
        m_crossHairNode.crossHair(Color.red);
        // The message goes to the hit collider's root from ColliderCache, and no receiver is
        // required.
        vp_TargetEvent<int>.Send(ColliderCache.Instance.GetRoot(m_currentSightObject), EventName.SIGHTENEMY, 1, vp_TargetEventOptions.DontRequireReceiver);
        vp_GlobalEvent<int>.Send(EventName.SIGHTENEMY, 1);
    }

    void crossHairExit()
    {
        m_crossHairNode.crossHair(Color.white);
        // Zero is sent only once something has been sighted; m_currentSightObject is not cleared,
        // so later exits resend 0 to the same root.
        if (m_currentSightObject)
        {
            vp_TargetEvent<int>.Send(ColliderCache.Instance.GetRoot(m_currentSightObject), EventName.SIGHTENEMY, 0, vp_TargetEventOptions.DontRequireReceiver);
            vp_GlobalEvent<int>.Send(EventName.SIGHTENEMY, 0);
        }
    }
    public Vector3 GetSightPoint()
    {

        return m_sightPoint;

    }
    public bool IsFloor()
    {
        return m_sightName == Layers.Floor;
    }

}
