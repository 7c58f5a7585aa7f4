/*
 * Maps a debug control's name to one of six camera settings by the digit 1 to 6 it contains.
 * GetEditorDefaultInfo reads a unit value as text, and SetGameInfo writes a value into the
 * matching field, on the CameraRootController of "CameraRoot" or the FPSCameraController of "Main
 * Camera". The object name is the only link between a UI element and its setting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
 
 
public class DebugUIManager : MonoBehaviour
{
    void Start()
    {
	
    }
 
    void Update()
    {
 
    }
 
    /// <summary>
    /// Digits are checked in order 1 to 6 and the first one found wins, so a name holding "1" and
    /// "6" reads the speed unit. Digits 2 and 3 both return the FOV unit and 4 and 5 both return
    /// the angle unit. A name with none of them returns an empty string.
    /// </summary>
    public static string GetEditorDefaultInfo( string name )
    {
        if( name.Contains("1"))
        {
            return GameObject.Find("CameraRoot").GetComponent<CameraRootController>().GetSpeedUnit().ToString();
        }
        else if( name.Contains("2"))
        {
            return GameObject.Find("Main Camera").GetComponent<FPSCameraController>().GetFovUnit().ToString();
        }
        else if( name.Contains("3"))
        {
            return GameObject.Find("Main Camera").GetComponent<FPSCameraController>().GetFovUnit().ToString();
        }
        else if( name.Contains("4"))
        {
            return GameObject.Find("CameraRoot").GetComponent<CameraRootController>().GetAngleUnit().ToString();
        }
        else if( name.Contains("5"))
        {
            return GameObject.Find("CameraRoot").GetComponent<CameraRootController>().GetAngleUnit().ToString();
        }
        else if(name.Contains("6"))
        {
            return GameObject.Find("Main Camera").GetComponent<FPSCameraController>().GetSmoothUnit().ToString();
        }
 
        return "";
    }
 
    /// <summary>
    /// Unlike the reader, every digit in the name is tested, so a name holding "2" and "3" sets
    /// both maxFov and minFov. FOV and angle values are truncated to int, so 62.9 becomes 62.
    /// </summary>
    public static void SetGameInfo( string name,float value )
    {
        if( name.Contains("1") )
        {
            GameObject.Find("CameraRoot").GetComponent<CameraRootController>().CameraMoveSpeed = value;
        }
        if( name.Contains("2"))
        {
            GameObject.Find("Main Camera").GetComponent<FPSCameraController>().maxFov = (int)value;
        }
        if( name.Contains("3"))
        {
            GameObject.Find("Main Camera").GetComponent<FPSCameraController>().minFov = (int)value;
        }
        if( name.Contains("4"))
        {
            GameObject.Find("CameraRoot").GetComponent<CameraRootController>().m_DownAngle  = (int)(value);
        }
        if( name.Contains("5"))
        {
             GameObject.Find("CameraRoot").GetComponent<CameraRootController>().m_UpAngle = (int)(value);
        }
        if( name.Contains("6"))
        {
             GameObject.Find("Main Camera").GetComponent<FPSCameraController>().SetSmooth( value);
        }
    }
}
