/*
 * Lazily created singleton holding the active shot camera and its CameraAction. CreateCamera
 * either reuses one instance of the ConfigCamera prefab or attaches a CameraAction to a supplied
 * camera, then initialises it from the config ID. playCameraAction starts the shot, and
 * GetActionIsOver is polled for completion. A separate orbit-camera animation root is replaced on
 * each PlayCamAnimation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraManager
{
    static CameraManager m_instance;

    public GameObject m_cameraObj;
    public Camera m_curCamera;
    public Camera m_recoverCamera;  //恢复到之前的相机
    public CameraAction m_cameraAction;
    public OrbitCamera m_OrbitCamera;
    public List<Transform> m_CameraTrans = new List<Transform>();

	//动画相机动画根节点
	GameObject m_CameraAnimationRoot;
	
    public static CameraManager GetInstance()
    {
        if(m_instance == null)
        {
            m_instance = new CameraManager();
        }
        return m_instance;
    }
    

    public void CreateCamera(int _ID,Camera _camera = null)
    {
        if (_camera == null)
        {
			if(m_cameraObj == null)
            {
				GameObject _go = Resources.Load("actor/common/ConfigCamera") as GameObject;
                m_cameraObj = GameObject.Instantiate(_go);
                m_curCamera = m_cameraObj.GetComponentInChildren<Camera>();
            }
			
            
            m_cameraAction = m_cameraObj.GetComponentInChildren<CameraAction>();
        }
        else
        {
            m_curCamera = _camera;
            _camera.gameObject.AddComponent<CameraAction>();
            m_cameraAction = _camera.gameObject.GetComponent<CameraAction>();
        }

        if (m_cameraAction == null)
        {
            LogSystem.Logger.LogError("m_cameraAction is null !!");
        }
        initCameraAction(_ID);
    }

    public void initCameraAction(int _ID)
    {
        m_cameraAction.InitCamera(_ID);
    }

    public void playCameraAction()
    {
        m_cameraAction.PlayAction();
    }

    public bool GetActionIsOver()
    {
        bool _bl = false;
        // When a CameraAction exists its flag decides the result; otherwise the result is true
        // only when no animation root exists.
        if (m_CameraAnimationRoot == null)
        {
            _bl = true;
        }
        if (m_cameraAction != null)
        {
            _bl = m_cameraAction.m_AcmeraAcionOver;
        }
        return _bl;
    }

    public void ChangeCamera()
    {
        // The recover camera takes the current camera's old state before the current one flips. An
        // enabled current camera therefore ends disabled, with the recover camera enabled.
        // SetRecoverCamera must be called first.
        m_recoverCamera.enabled = m_curCamera.enabled;
        m_curCamera.enabled = !m_curCamera.enabled;
    }

    public void SetRecoverCamera(Camera _camera)
    {
        m_recoverCamera = _camera;
    }

	public void PlayCamAnimation(string name, Transform _Trapos)
	{
		// Destroys the previous animation root so that only one exists at a time.
		Object.Destroy(m_CameraAnimationRoot);
		
		GameObject _go = Resources.Load("Camera/CameraAnimationRoot") as GameObject;
		m_CameraAnimationRoot = Object.Instantiate(_go);

        m_CameraAnimationRoot.transform.position = _Trapos.position;
        m_CameraAnimationRoot.transform.eulerAngles = Camera.main.transform.eulerAngles;
		m_OrbitCamera = m_CameraAnimationRoot.GetComponent<OrbitCamera>();
        m_OrbitCamera.PlayAni(name);
    }

    public void StopCamAnimation()
    {
        // Requires a prior PlayCamAnimation to have set m_OrbitCamera.
        m_OrbitCamera.StopAni();
    }
}
