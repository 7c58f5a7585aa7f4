// Stand-in for UnityEngine's cameras, canvases, renderers, materials, meshes, textures, sprites and particle systems: they keep their values and draw nothing; Camera projects points with a plain pinhole model over the 1280x720 screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    // Camera.main is the first enabled camera on an active object tagged "MainCamera". Points
    // project through a pinhole at the camera's position looking along its forward axis, with
    // the vertical field of view over Screen.height (rotation comes in through forward/right/up).
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public bool orthographic;

        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Pixels per unit of distance at depth 1.
        private float Focal
        {
            get { return Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0); }
        }

        // x, y in pixels from the bottom-left corner, z the depth along the view axis.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float z = Vector3.Dot(d, t.forward);
            float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up);
            if (orthographic)
            {
                float unit = Screen.height * 0.5f / orthographicSize;
                return new Vector3(Screen.width * 0.5f + x * unit, Screen.height * 0.5f + y * unit, z);
            }
            if (Math.Abs(z) < 1e-6f)
            {
                return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, z);
            }
            float f = Focal / z;
            return new Vector3(Screen.width * 0.5f + x * f, Screen.height * 0.5f + y * f, z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    // A blank placeholder: no pixels.
    public class Texture : Object
    {
        public int width
        {
            get { return 0; }
        }

        public int height
        {
            get { return 0; }
        }
    }

    public sealed class Texture2D : Texture
    {
    }

    public sealed class Sprite : Object
    {
        private Texture2D m_Texture;

        private Rect m_Rect;

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        public Rect textureRect
        {
            get { return m_Rect; }
        }

        // No texture gives no sprite. A rect outside a texture of known size is refused; a blank
        // placeholder texture has no size and takes any rect.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null)
            {
                return null;
            }
            bool sized = texture.width > 0 && texture.height > 0;
            if (sized && (rect.x < 0f || rect.y < 0f || rect.xMax > texture.width || rect.yMax > texture.height))
            {
                throw new ArgumentException("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
            }
            Sprite s = new Sprite();
            s.name = texture.name;
            s.m_Texture = texture;
            s.m_Rect = rect;
            return s;
        }
    }

    // Texture offsets and scales are kept by property name; "_MainTex" is mainTextureOffset/Scale's.
    public class Material : Object
    {
        private const string MainTex = "_MainTex";

        private readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

        private readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        public Material()
        {
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset(MainTex); }
            set { SetTextureOffset(MainTex, value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale(MainTex); }
            set { SetTextureScale(MainTex, value); }
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 v;
            return m_Offsets.TryGetValue(name, out v) ? v : Vector2.zero;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_Offsets[name] = value;
        }

        public Vector2 GetTextureScale(string name)
        {
            Vector2 v;
            return m_Scales.TryGetValue(name, out v) ? v : Vector2.one;
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            m_Scales[name] = value;
        }
    }

    // One material, made blank on first use when none was given.
    public class Renderer : Component
    {
        private bool m_Enabled = true;

        private Material m_Material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material();
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[2];

        public bool useWorldSpace = true;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetWidth(float start, float end)
        {
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index " + index + " out of bounds (" + m_Positions.Length + " positions)");
                return;
            }
            m_Positions[index] = position;
        }
    }

    public sealed class Mesh : Object
    {
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_Mesh;

        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    // Play makes no particle.
    public sealed class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }
}
