// Stand-in for UnityEngine's rendering, animation, particle and audio components (headless, for the host): they keep what scripts set; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { }
    public class AudioClip : Object { }
    public class AnimationClip : Object { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Font : Object
    {
        Material m_material;

        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
            set { m_material = value; }
        }
    }

    public class Renderer : Component
    {
        Material m_material;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        // Made on first use when the renderer has none.
        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
            set { m_material = value; }
        }

        // A point at the object unless the renderer has a size (MeshRenderer of a TextMesh).
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                TextMesh text = GetComponent<TextMesh>();
                return text != null ? text.Measure() : base.bounds;
            }
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }

    // AddComponent<TextMesh> also adds its MeshRenderer, as Unity's.
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public TextAnchor anchor { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;

        // An estimate of the drawn text: a line is fontSize (13 when 0) x characterSize / 10 units
        // high, a character half as wide; placed by the anchor, scaled by the object.
        internal Bounds Measure()
        {
            string[] lines = (text ?? "").Split('\n');
            int longest = 0;
            foreach (string line in lines)
                longest = Math.Max(longest, line.Length);
            float lineHeight = (fontSize > 0 ? fontSize : 13) * characterSize * 0.1f;
            float w = longest * lineHeight * 0.5f, h = lines.Length * lineHeight;
            int column = (int)anchor % 3, row = (int)anchor / 3;
            float left = column == 0 ? 0f : column == 1 ? -w * 0.5f : -w;
            float bottom = row == 0 ? -h : row == 1 ? -h * 0.5f : 0f;
            Vector3 center = transform.TransformPoint(new Vector3(left + w * 0.5f, bottom + h * 0.5f, 0f));
            Vector3 scale = transform.lossyScale;
            return new Bounds(center, new Vector3(w * Math.Abs(scale.x), h * Math.Abs(scale.y), 0f));
        }
    }

    // Plays nothing; remembers the clip last asked for and puts the object where the clip leaves it.
    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }

        // The clip name of the last Play (host/tests read it), null after Stop.
        public string LastPlayed { get; private set; }

        // The local position a clip leaves the object at (its last key), for the clips the scene gives one.
        public readonly Dictionary<string, Vector3> places = new Dictionary<string, Vector3>();

        public bool Play()
        {
            return Play(clip != null ? clip.name : "");
        }

        public bool Play(string animation)
        {
            LastPlayed = animation;
            if (places.TryGetValue(animation, out Vector3 place))
                transform.localPosition = place;
            return true;
        }

        public void Stop() { LastPlayed = null; }

        public void Stop(string name)
        {
            if (LastPlayed == name)
                LastPlayed = null;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
    }

    // Linear between keys, held flat outside them; 0 with no keys.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate { get; set; } = 10f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    // A blank clip has no length, so only a looping source stays playing (until Stop).
    public class AudioSource : Behaviour
    {
        bool m_playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public int priority { get; set; } = 128;
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get { return m_playing && loop && clip != null; } }

        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
    }
}
