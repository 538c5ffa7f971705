// Stand-in for the Unity engine: values, rendering, sound, animation, colliders and UI, with only
// what the game's scripts and the console host call. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => FormattableString.Invariant($"({x:0.0}, {y:0.0}, {z:0.0})");
    }

    /// <summary>Only the turn about y is kept.</summary>
    public struct Quaternion
    {
        internal float yaw;
        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { yaw = y };
        public Vector3 eulerAngles => new Vector3(0, (yaw % 360 + 360) % 360, 0);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] assigned = new Material[0];
        bool own;

        /// <summary>The renderer's own copies of its materials, made on first read, as in Unity.</summary>
        public Material[] materials
        {
            get
            {
                if (!own)
                    assigned = Array.ConvertAll(assigned, m => new Material(m));
                own = true;
                return (Material[])assigned.Clone();
            }
            set
            {
                assigned = (Material[])value.Clone();
                own = false;
            }
        }

        public Material material { get => materials[0]; set => materials = new[] { value }; }
    }

    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    /// <summary>A box of size centred on its object.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>
        /// Size is used as it is, not scaled or turned by the transform as in Unity's BoxCollider.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);

        internal float top => transform.position.y + size.y / 2;

        internal bool Touches(Vector3 center, Vector3 extent)
        {
            var d = center - transform.position;
            return Math.Abs(d.x) < (size.x + extent.x) / 2 && Math.Abs(d.y) < (size.y + extent.y) / 2 && Math.Abs(d.z) < (size.z + extent.z) / 2;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters;
        /// <summary>
        /// A trigger stays set until SetBool clears it, since nothing here consumes it as Unity's
        /// transitions do.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
        public void SetBool(string name, bool value) => (parameters ??= new Dictionary<string, bool>())[name] = value;
        public bool GetBool(string name) => parameters != null && parameters.TryGetValue(name, out var value) && value;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, while in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) => calls.Add(call);
            public void Invoke() => calls.ForEach(call => call());
        }

        /// <summary>Stand-in only: the button selected last.</summary>
        public static Button selected;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void Select() => selected = this;
    }
}
