/*
 * Counts frames between real-time checkpoints while FunctionSwitch.m_isDebug is set and shows the
 * latest rate on this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShowFPS : MonoBehaviour
{
    public float f_UpdateInterval = 0.5f;

    private float f_LastInterval;

    private int i_Frames;

    private float f_Fps;

    private Text text;


    // Use this for initialization
    void Start()
    {
        f_LastInterval = Time.realtimeSinceStartup;
        i_Frames = 0;
        text = GetComponent<Text>();
    }

    void FixedUpdate()
    {
        if (FunctionSwitch.m_isDebug)
        {
            // Shows the last computed value; it changes only every f_UpdateInterval seconds.
            text.text = f_Fps.ToString();
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (FunctionSwitch.m_isDebug)
        {
            ++i_Frames;

            if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
            {
                // Real time ignores timeScale; for example, 30 frames over 0.5 s gives 60.
                f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);

                i_Frames = 0;

                f_LastInterval = Time.realtimeSinceStartup;
            }
        }

    }


}
