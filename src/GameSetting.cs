using UnityEngine;

/// <summary>
/// Game设置
/// </summary>
public class GameSetting : MonoBehaviour
{
    //游戏帧数
    public static int GAME_FPS = 30;    //游戏帧数设置

    // Use this for initialization
    void Start()
    {
        // This caps rendering at GAME_FPS; change GAME_FPS before Start runs for it to apply.
        Application.targetFrameRate = GAME_FPS;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
