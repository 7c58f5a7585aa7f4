using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shared helper for timed moves and rotations, a point-in-triangle test and greying images. Only
/// one timed move or rotation runs at a time, because every call overwrites the same target, time
/// and callback fields.
/// </summary>
public class GameCommomHandle  {

    public delegate void ArgCallback(object args);//函数声明  

    public delegate void Callback();//函数声明  

    private Transform m_TargetTransform;//目标  

    private Vector3 m_targetVector3;//需要移动的位置  

    private float m_TimeCount;//总体移动的时间  

    private float m_PreTime;//单步移动的时间  

    private Callback m_CallBack;//回调

    private ArgCallback m_ArgCallBack;

    private System.Object m_Arguments;		//参数

    private Quaternion m_TargetRotation;

    private Quaternion m_PreRotation;

    private static Material m_GrayMaterial;

    /// <summary>
    /// The private constructor makes GetInstance the only way to get an object.
    /// </summary>
    private GameCommomHandle() { }

    private static GameCommomHandle m_GameHandle;

   /** 
	*  GetInstance 获取实例。 
	*  @param null 
	*  @return GameCommomHandle 
	*/ 
   public static GameCommomHandle GetInstance()
    {
        // The instance is created on first use. Nothing here locks, so it is meant for the main
        // thread.
        if(m_GameHandle == null)
        {
            m_GameHandle = new GameCommomHandle();
        }

        return m_GameHandle;
    }

    /** 
	*  LerpPosition 移动位置。 
	*  @param Transform _transform, Vector3 _target, float time, float _pretime, Callback func 
	*  @param Transform _transform : 要移动对象 Vector3 _target: 目标位置 
	*  @return 
	*/ 
    public void LerpPosition(Transform _transform,Vector3 _target,float time,float _pretime,Callback func)
    {
        // This overload clears the argument callback and arguments, so only func fires when this
        // move arrives.
        m_CallBack = func;
        m_ArgCallBack = null;
        m_Arguments = null;
        
        m_TargetTransform = _transform;
        m_targetVector3 = _target;
        m_TimeCount = time;
        m_PreTime = _pretime;
        
        // This overload passes m_PreTime unscaled, while the argument overload multiplies it by
        // Time.timeScale.
        TimerUtil.InSchedule(0f, PositionUpdate, m_PreTime);
    }

    public void LerpPosition(Transform _transform, Vector3 _target, float time, float _pretime,ArgCallback func,object arguments)
    {
        m_ArgCallBack = func;
        m_Arguments = arguments;
        m_TargetTransform = _transform;
        m_targetVector3 = _target;
        m_TimeCount = time;
        m_PreTime = _pretime;

        // The step interval is scaled by the current timeScale once, at schedule time. If
        // timeScale is 0, the interval is 0.
        TimerUtil.InSchedule(0f, PositionUpdate, m_PreTime*Time.timeScale);
    }

    /** 
	*  LerpPosition 移动位置。 
	*  @param Transform _transform, Vector3 _target, float time, float _pretime 
	*  @param Transform _transform : 要移动对象 Vector3 _target: 目标位置 
	*  @return 
	*/ 
    public void LerpPosition(Transform _transform, Vector3 _target, float time, float _pretime)
    {
        LerpPosition(_transform, _target, time, _pretime, null);
    }

    /** 
	*  CancelLerpPosition 取消移动位置计时器。 
	*  @param 
	*  @return 
	*/ 
    public void CancelLerpPosition()
    {
        // This cancels by name, so it stops every PositionUpdate schedule, not just the latest.
        TimerUtil.CancelAll("PositionUpdate");
    }

    /** 
	*  PositionUpdate 移动计时器。 
	*  @param null 
	*  @return null 
	*/ 
    void PositionUpdate()
    {
            // m_TimeCount is both the remaining time and the Lerp factor. Vector3.Lerp clamps it
            // to 0..1, so while the remaining time is 1 or more the object jumps straight to the
            // target. Example: time 2, step 0.5 gives factors 2, 1.5, 1, 0.5.
            m_TargetTransform.localPosition = Vector3.Lerp(m_TargetTransform.localPosition,m_targetVector3, m_TimeCount);
     
        // The callbacks run on the first tick that ends within 0.5 units of the target and are
        // then cleared, so they fire once.
        if (Vector3.Distance(m_TargetTransform.localPosition, m_targetVector3)<0.5f)
        {
            ArgCallback argCallBack = m_ArgCallBack;
            Callback callBack = m_CallBack;
            m_ArgCallBack = null;
            m_CallBack = null;
            // The argument callback is skipped when the arguments are null, even if a callback was
            // given.
            if ((m_Arguments != null )&& (argCallBack!=null))
            {
                argCallBack(m_Arguments);
            }
            if (callBack != null)
            {
                callBack();
            }
        }
        // The timer stops once the remaining time reaches 0, whether or not the target was
        // reached.
        m_TimeCount -= m_PreTime;
        if (m_TimeCount <= 0)
        {
            TimerUtil.CancelAll("PositionUpdate");
        }
    }

    /// <summary>
    /// Reused scratch vectors, so CheckPointInTriangle writes shared state on each call.
    /// </summary>
    Vector2 _TA;
    Vector2 _TB;
    Vector2 _TC;

    /** 
	*  CheckPointInTriangle 判断T是否在三角形内部。( A,B,C三点组成一个三角形,判断T是否在这个三角形之中 ) 
	*  @param Vector2 _T, Vector2 _A, Vector2 _B, Vector2 _C 
	*  @param _T: 角色位置 _A,_B,_C: 三个顶点 
	*  @return bool 
	*/ 
    public bool CheckPointInTriangle(Vector2 _T, Vector2 _A, Vector2 _B, Vector2 _C)
    {
        _TA = _T - _A;
        _TB = _T - _B;
        _TC = _T - _C;
        // The point is inside when all three cross products share one sign, so the test works for
        // either winding. A point on an edge or vertex gives a zero cross product and counts as
        // outside, as does every point of a degenerate triangle.
        if ((((CrossVector2(_TA, _TB) > 0) && (CrossVector2(_TB, _TC) > 0)) && (CrossVector2(_TC, _TA) > 0)) || (((CrossVector2(_TA, _TB) < 0) && (CrossVector2(_TB, _TC) < 0)) && (CrossVector2(_TC, _TA) < 0)))
        {
            return true;
        }
        return false;
    }

    /** 
	*  CrossVector2 两个vcetor2向量叉乘。 
	*  @param Vector2 _v0, Vector2 _v1 
	*  @return  
	*/ 
    float CrossVector2(Vector2 _v0,Vector2 _v1)
    {
        // This is the z component of the 3D cross product, positive when _v1 lies
        // counter-clockwise of _v0.
        return _v0.x * _v1.y - _v0.y * _v1.x;
    }

    /// <summary>
    /// Swaps the image's material for the shared GrayMaterial resource. A destroyed or null image
    /// is ignored.
    /// </summary>
    public static void GrayImage(Image _image)
    {
        if (_image)
        {
            if (m_GrayMaterial == null)
            {
                // The material is loaded once and cached. If the resource is missing it stays null
                // and the load is retried on the next call.
                m_GrayMaterial = Resources.Load("GrayMaterial") as Material;
            }
            _image.material = m_GrayMaterial;
        }
    }

    /** 
	*  CTLerpRotation 插值计算旋转。 
	*  @param Transform _transform, Quaternion _target, float time, float _pretime, Callback func 
	*  @param Transform _transform :Transform 对象 Quaternion _target: 旋转的目标值 
	*  @param 
	*  @return 
	*/ 
    public void CTLerpRotation(Transform _transform, Quaternion _target, float time, float _pretime)
    {
        CTLerpRotation(_transform, _target, time, _pretime, null);
    }
    public void CTLerpRotation(Transform _transform, Quaternion _target, float time, float _pretime, ArgCallback func)
    {
        // func is forwarded with null arguments.
        CTLerpRotation(_transform, _target, time, _pretime, func,null);
    }
    public void CTLerpRotation(Transform _transform, Quaternion _target, float time, float _pretime, ArgCallback func,object arguments)
    {
        m_ArgCallBack = func;
        m_Arguments = arguments;
        m_TargetTransform = _transform;
        m_TargetRotation = _target;
        m_TimeCount = time;
        m_PreTime = _pretime;

        // The step interval is scaled by timeScale, as in the argument overload of LerpPosition.
        TimerUtil.InSchedule(0f, RotationUpdate, m_PreTime * Time.timeScale);

    }

    void RotationUpdate()
    {
        // The same m_TimeCount-as-factor rule as PositionUpdate applies here. Quaternion.Lerp also
        // clamps the factor to 0..1.
        m_TargetTransform.localRotation = Quaternion.Lerp(m_TargetTransform.localRotation, m_TargetRotation, m_TimeCount);
        // This compares the local rotation with the local target by the angle between them.
        if (Quaternion.Angle(m_TargetTransform.localRotation, m_TargetRotation) < 1f)
        {
            if (m_ArgCallBack != null)
            {
                m_ArgCallBack(m_Arguments);
            }
            // m_CallBack is never set by the rotation overloads, so it can hold a callback left
            // over from an earlier LerpPosition call.
            if (m_CallBack != null)
            {
                m_CallBack();
            }
        }
        m_TimeCount -= m_PreTime;
        if (m_TimeCount <= 0)
        {
            TimerUtil.CancelAll("RotationUpdate");
        }
    }
}
