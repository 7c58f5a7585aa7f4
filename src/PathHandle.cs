/*
 * When the DOPATHHANDLE event is sent to this object, it plays a throw sound and flies the object
 * in an arc to a target point. On arrival it calls the optional callback and hands its transform
 * to ResoucesLoading.Remove. ParabolicMove runs as a coroutine, aiming at the target each frame
 * with an upward pitch that shrinks as the remaining distance falls.
 */
using UnityEngine;

public class PathHandle : MonoBehaviour
{
  private PathHandle.Callback m_CallBack;
  private PathHandle.ArgCallback m_ArgCallBack;
  private Transform m_transform;

  private void Awake()
  {
    this.m_transform = this.transform;
    vp_TargetEvent<PathHandle.PathHandleinfo, PathHandle.ArgCallback, object>.Register(this.gameObject, EventName.DOPATHHANDLE, new System.Action<PathHandle.PathHandleinfo, PathHandle.ArgCallback, object>(this.DoParabolicMove));
  }

  private void OnDestroy()
  {
    vp_TargetEvent<PathHandle.PathHandleinfo, PathHandle.ArgCallback, object>.Unregister((object) this.gameObject, EventName.DOPATHHANDLE, new System.Action<PathHandle.PathHandleinfo, PathHandle.ArgCallback, object>(this.DoParabolicMove));
  }

  private void Start()
  {
  }

  public void DoParabolicMove(PathHandle.PathHandleinfo _info, PathHandle.ArgCallback _call = null, object args = null)
  {
    AudioMusicManager.PlayEffectByID("Zombie_Throw_Att1", this.GetComponent<AudioSource>(), 0.0f, false);
    // The start distance is measured once and used as the reference for the pitch on every frame.
    this.StartCoroutine(this.ParabolicMove(_info, Vector3.Distance(this.m_transform.position, _info.m_target), _call, args));
  }

  private System.Collections.IEnumerator ParabolicMove(PathHandle.PathHandleinfo _info, float _dis, PathHandle.ArgCallback _call, object args = null)
  {
    bool move = true;
    while (move)
    {
      // _info is a struct passed by value, so the target stays fixed for the whole flight.
      Vector3 target = _info.m_target;
      this.m_transform.LookAt(target);
      // Pitch scales with the remaining fraction of the start distance: 25 degrees at the start,
      // 12.5 halfway, and near 0 at the target. A negative X rotation tilts the nose up, which
      // traces the arc.
      float angle = Mathf.Min(1f, Vector3.Distance(this.m_transform.position, target) / _dis) * 25f;

      this.m_transform.rotation = this.m_transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -42f, 42f), 0.0f, 0.0f);
      float num1 = Vector3.Distance(this.m_transform.position, _info.m_target);
      // Movement stops below 0.5 units, but this frame still takes a step. That step is capped at
      // the remaining distance.
      if ((double) num1 < 0.5)
        move = false;
      float num2 = _info.m_speed * Time.deltaTime;
      this.m_transform.Translate(Vector3.forward * Mathf.Min(num2, num1));
      yield return (object) null;
    }
    // The callback runs before the object is removed.
    if (_call != null)
      _call(args);
    this.OnDestroyByCustom();
  }

  public void OnDestroyByCustom()
  {
    ResoucesLoading.Instance.Remove(this.transform);
  }

  public delegate void Callback();

    public struct PathHandleinfo
    {
        public Vector3 m_target;
        public float m_speed;
    }

    public delegate void ArgCallback(object args);
}
