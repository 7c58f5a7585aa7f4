/*
 * Draws a laser line forward from the object with a LineRenderer, which starts hidden. Type 1
 * lines flash briefly when Shoot selects them; type 2 lines stay on. LateUpdate hides expired type
 * 1 lines. It then raycasts forward to set the line's end point and texture tiling, and scrolls
 * the textures. A coroutine keeps reshaping aniDir and minWidth.
 */
using System;
using System.Collections;
using UnityEngine;
public class LaserScope : MonoBehaviour
{
    public float scrollSpeed = 0.5f;
    public float pulseSpeed = 1.5f;
    public float noiseSize = 1f;
    public float maxWidth = 0.003f;
    public float minWidth = 0.002f;
    private float aniDir =1f;

    LineRenderer lRenderer;
    private float m_enableTime;
    private Renderer m_render;
    /// <summary>
    /// Flash length for type 1, re-rolled in Start to between 0.2 and 0.4 seconds.
    /// </summary>
    private float m_enableTimeC = 0.2f;
    public int m_laserType = 1;  //1随机线条 2常显线条
    /// <summary>
    /// Slot set through the BULLET_LINE event. It decides which shots in each cycle of five may
    /// flash this line.
    /// </summary>
    private int m_number;

    void Awake()
    {
        vp_TargetEvent<int>.Register(gameObject, EventName.BULLET_LINE, SetNumber);
        m_render = GetComponent<Renderer>();
        lRenderer = GetComponent<LineRenderer>();
        lRenderer.enabled = false;
    }
    void SetNumber(int number)
    {
        m_number = number;
    }

    void Start()
    {
        StartCoroutine(ChoseNewAnimationTargetCoroutine());
        m_enableTimeC = UnityEngine.Random.Range(0.2f, 0.4f);
    }


    IEnumerator ChoseNewAnimationTargetCoroutine()
    {
        while (true)
        {
            // Both Random.Range bounds are 0.2, so aniDir → aniDir × 0.2 + 0.02. Starting at 1
            // this gives 0.22, then 0.064, and it settles toward 0.025.
            aniDir = aniDir * 0.2f + UnityEngine.Random.Range(0.2f, 0.2f)*0.1f;
            yield return 0;
            minWidth = minWidth * 0.2f + UnityEngine.Random.Range(0.2f, 0.2f)*0.2f;
            // The wait reduces to Random.value × 2, which is 0 to 2 seconds.
            yield return new WaitForSeconds(1f + UnityEngine.Random.value * 2f - 1f);
        }
    }
    public void Shoot(int count)
    {
        // With type 1, a count of -1 hides the line at once.
        if (m_laserType == 1 && count == -1)
        {
            lRenderer.enabled = false;
            return;
        }
        if (m_laserType == 1)
        {
            // Matches slots modulo 5. With m_number 7 the slot is 2, so counts 3, 8, 13 and so on
            // qualify. Random.Range(1, 100) yields 1 to 99, so 49 of 99 values turn the line on,
            // and only when it is currently off.
            if ((count - 1) % 5 == m_number % 5)
            { 
                int number = UnityEngine.Random.Range(1, 100);

                if (!lRenderer.enabled && number < 50)
                {
                    lRenderer.enabled = true;
                    m_enableTime = Time.time + m_enableTimeC;
                }                
            }    
        }
        else if (m_laserType == 2)
        {
            lRenderer.enabled = true;
        }
    }
    void LateUpdate()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }    
        if (m_laserType == 1)
        {
            if (Time.time > m_enableTime)
            {
                lRenderer.enabled = false;
            }
        }
        else if (m_laserType == 2)
        {
            lRenderer.enabled = true;
        }
        
        if (!lRenderer.enabled)
        {
            return;
        }

        RaycastHit hit;
        // The ray reaches at most 100 units. When nothing is hit, hit.transform is null and the
        // else branch draws the line at 200.
        Physics.Raycast(new Ray(transform.position, transform.forward), out hit, 100, Layers.Mask.BulletBlockers);

        float x = m_render.material.mainTextureOffset.x + Time.deltaTime * aniDir * scrollSpeed;
        m_render.material.mainTextureOffset = new Vector2(x, 0);
        m_render.material.SetTextureOffset("_NoiseTex", new Vector2(-Time.time * aniDir * scrollSpeed, 0));
        float wave = Mathf.PingPong(Time.time * pulseSpeed, 1f);

        wave = Mathf.Max(minWidth, wave) * maxWidth;

        lRenderer.SetWidth(maxWidth, minWidth);

        if (hit.transform)
        {
            lRenderer.SetPosition(1, hit.distance * Vector3.forward);
            // Tiling is 0.1 per unit of length, so a 30-unit hit shows 3 repeats, which keeps the
            // texture density steady.
            m_render.material.mainTextureScale = new Vector2(0.1f * hit.distance, noiseSize);
            m_render.material.SetTextureScale("_NoiseTex", new Vector2(0.1f * hit.distance * noiseSize, noiseSize));
        }
        else
        {
            float dis = 200f;
            lRenderer.SetPosition(1, dis * Vector3.forward);
            m_render.material.mainTextureScale = new Vector2(0.1f * dis, noiseSize);
            m_render.material.SetTextureScale("_NoiseTex", new Vector2(0.1f * dis * noiseSize, noiseSize));
        }
        
    }
    void OnDestroy()
    {
        vp_TargetEvent<int>.Unregister(gameObject, EventName.BULLET_LINE, SetNumber);
    }
}
