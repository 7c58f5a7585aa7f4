// Stand-in for UnityEngine's animation (Animator, AnimatorStateInfo, controllers, AnimationClip, legacy Animation): keeps parameters and the played states with their times, poses nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Motion : Object
    {
    }

    // A clip lasts `length` seconds (1 s unless set).
    public sealed class AnimationClip : Motion
    {
        /// <summary>
        /// This is a plain settable field that defaults to 1 s; in Unity, length is read-only and
        /// comes from the clip's keyframes.
        /// </summary>
        public float length = 1f;
    }

    // The clips the controller plays, found by state name: a state plays the clip of its name.
    public class RuntimeAnimatorController : Object
    {
        private AnimationClip[] m_Clips = new AnimationClip[0];

        /// <summary>
        /// This list is settable here, and null becomes an empty array; Unity exposes it read-only,
        /// filled from the controller asset.
        /// </summary>
        public virtual AnimationClip[] animationClips
        {
            get { return m_Clips; }
            set { m_Clips = value ?? new AnimationClip[0]; }
        }

        /// <summary>
        /// Matching a state to a clip by name is this stub's own rule; in Unity each state refers
        /// to its own motion, whatever the names.
        /// </summary>
        internal virtual AnimationClip ClipFor(string stateName)
        {
            foreach (AnimationClip c in m_Clips)
            {
                if (c != null && c.name == stateName)
                {
                    return c;
                }
            }
            return null;
        }
    }

    // Replaces the clips of its base controller by name: this["name"] = clip.
    public sealed class AnimatorOverrideController : RuntimeAnimatorController
    {
        private RuntimeAnimatorController m_Controller;

        private List<KeyValuePair<string, AnimationClip>> m_Overrides = new List<KeyValuePair<string, AnimationClip>>();

        public AnimatorOverrideController()
        {
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        public AnimationClip this[string name]
        {
            get
            {
                int i = IndexOf(name);
                return i >= 0 ? m_Overrides[i].Value : (m_Controller != null ? m_Controller.ClipFor(name) : null);
            }
            set
            {
                int i = IndexOf(name);
                if (i >= 0)
                {
                    m_Overrides.RemoveAt(i);
                }
                m_Overrides.Add(new KeyValuePair<string, AnimationClip>(name, value));
            }
        }

        public override AnimationClip[] animationClips
        {
            get
            {
                List<AnimationClip> list = new List<AnimationClip>();
                foreach (AnimationClip c in m_Controller != null ? m_Controller.animationClips : new AnimationClip[0])
                {
                    list.Add(c == null ? null : this[c.name]);
                }
                return list.ToArray();
            }
            set { }
        }

        internal override AnimationClip ClipFor(string stateName)
        {
            int i = IndexOf(stateName);
            if (i >= 0 && m_Overrides[i].Value != null)
            {
                return m_Overrides[i].Value;
            }
            return m_Controller != null ? m_Controller.ClipFor(stateName) : null;
        }

        private int IndexOf(string name)
        {
            return m_Overrides.FindIndex(p => p.Key == name);
        }
    }

    public struct AnimatorStateInfo
    {
        private int m_FullPath;
        private int m_ShortName;

        internal AnimatorStateInfo(string fullPath, string shortName)
        {
            m_FullPath = Animator.StringToHash(fullPath);
            m_ShortName = Animator.StringToHash(shortName);
        }

        // As in Unity 5, the hash of "Layer.State".
        public int nameHash
        {
            get { return m_FullPath; }
        }

        // Matches the state's short name or its "Layer.State" path.
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == m_FullPath || h == m_ShortName;
        }
    }

    // Keeps the parameters and, per layer, the state last played (Play/CrossFade switch at once,
    // no blending) and the seconds it has played (advanced in its Update by deltaTime * speed).
    // Layer 0 is "Base Layer"; a "Layer.State" name with another layer name gives that layer the
    // next index (an index first met through SetLayerWeight takes the first such name).
    public sealed class Animator : Behaviour
    {
        private sealed class Layer
        {
            public string name;
            public string state = "";
            public float time;
        }

        private RuntimeAnimatorController m_Controller;

        private float m_Speed = 1f;

        private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();

        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();

        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();

        private readonly List<Layer> m_Layers = new List<Layer> { new Layer { name = "Base Layer" } };

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        // CRC-32 of the UTF-8 bytes: stable across runs.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return unchecked((int)~crc);
        }

        // ---- Parameters ----

        public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        /// <summary>
        /// Any name is stored, and an unknown one reads 0 with no message; Unity warns when the
        /// controller has no parameter of that name.
        /// </summary>
        public int GetInteger(int id) { int v; return m_Ints.TryGetValue(id, out v) ? v : 0; }

        public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }

        public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }

        // ---- Layers ----

        public void SetLayerWeight(int layerIndex, float weight)
        {
            // The weight is ignored, and the call only makes sure a layer slot exists at that
            // index; in Unity the weight scales that layer's effect.
            if (layerIndex >= 0)
            {
                LayerAt(layerIndex);
            }
        }

        /// <summary>
        /// Layers here are only those made by Play or SetLayerWeight, never read from the
        /// controller, so a name gives -1 until a "Layer.State" play brings it in.
        /// </summary>
        public int GetLayerIndex(string layerName)
        {
            return m_Layers.FindIndex(l => l.name == layerName);
        }

        private Layer LayerAt(int index)
        {
            while (m_Layers.Count <= index)
            {
                m_Layers.Add(new Layer());
            }
            return m_Layers[index];
        }

        private Layer LayerNamed(string layerName)
        {
            int i = GetLayerIndex(layerName);
            if (i >= 0)
            {
                return m_Layers[i];
            }
            Layer free = m_Layers.Find(l => l.name == null);
            if (free == null)
            {
                free = new Layer();
                m_Layers.Add(free);
            }
            free.name = layerName;
            return free;
        }

        // ---- States ----

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        // Without a normalizedTime, playing the state already playing leaves it running.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (string.IsNullOrEmpty(stateName))
            {
                return;
            }
            // Any state name is accepted, whether or not the controller has it; Unity warns that
            // the state could not be found and does not switch to it.
            string shortName = stateName;
            Layer target;
            int dot = stateName.LastIndexOf('.');
            if (layer >= 0)
            {
                target = LayerAt(layer);
                if (dot > 0)
                {
                    shortName = stateName.Substring(dot + 1);
                }
            }
            else if (dot > 0)
            {
                target = LayerNamed(stateName.Substring(0, dot));
                shortName = stateName.Substring(dot + 1);
            }
            else
            {
                target = m_Layers[0];
            }
            bool restart = target.state != shortName || !float.IsNegativeInfinity(normalizedTime);
            target.state = shortName;
            if (restart)
            {
                float t = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
                target.time = t * LengthOf(shortName);
            }
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            // transitionDuration is ignored, and the state switches at once instead of blending as
            // it does in Unity.
            Play(stateName, -1, float.NegativeInfinity);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (layerIndex < 0 || layerIndex >= m_Layers.Count)
            {
                return default(AnimatorStateInfo);
            }
            Layer l = m_Layers[layerIndex];
            string layerName = l.name ?? ("Layer" + layerIndex);
            return new AnimatorStateInfo(layerName + "." + l.state, l.state);
        }

        private float LengthOf(string state)
        {
            AnimationClip clip = m_Controller != null ? m_Controller.ClipFor(state) : null;
            return clip != null && clip.length > 0f ? clip.length : 1f;
        }

        private void Update()
        {
            float dt = Time.deltaTime * m_Speed;
            foreach (Layer l in m_Layers)
            {
                l.time += dt;
            }
        }
    }

    public enum WrapMode
    {
        Loop = 2,
        PingPong = 4,
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
    }

    [Serializable]
    public sealed class AnimationState
    {
        public string name;

        public AnimationClip clip;

        public float time;

        public float speed = 1f;

        public bool enabled;

        public WrapMode wrapMode;

        public float length
        {
            get { return clip != null && clip.length > 0f ? clip.length : 1f; }
        }
    }

    // The legacy Animation component: named states over clips. Playing a name plays it (a name
    // with no clip plays for 1 s) and stops the others; a state plays until its clip's length is
    // reached, unless it loops. `clip` is what Play() plays.
    public sealed class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip;

        public WrapMode wrapMode;

        public AnimationState this[string name]
        {
            get { return m_States.Find(s => s.name == name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            m_States.Add(new AnimationState { name = newName, clip = clip, wrapMode = wrapMode });
        }

        public void RemoveClip(string clipName)
        {
            m_States.RemoveAll(s => s.name == clipName);
        }

        public bool Play()
        {
            return clip != null && Play(clip.name, PlayMode.StopSameLayer);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        public bool Play(string animation, PlayMode mode)
        {
            if (animation == null)
            {
                return false;
            }
            AnimationState state = this[animation];
            // An unknown name gets a new state and Play returns true, with no clip unless `clip`
            // has that name; Unity returns false when no clip of that name was added.
            if (state == null)
            {
                state = new AnimationState { name = animation, clip = clip != null && clip.name == animation ? clip : null, wrapMode = wrapMode };
                m_States.Add(state);
            }
            foreach (AnimationState s in m_States)
            {
                if (s != state)
                {
                    s.enabled = false;
                }
            }
            state.time = 0f;
            state.enabled = true;
            return true;
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.enabled;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            foreach (AnimationState s in m_States)
            {
                if (!s.enabled)
                {
                    continue;
                }
                s.time += dt * s.speed;
                if (s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong && s.time >= s.length)
                {
                    s.enabled = false;
                }
            }
        }
    }
}
