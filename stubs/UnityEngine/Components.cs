// The engine's stand-in (not the engine itself): plain box physics, and rendering, audio and
// particles with no drawing or sound, whose art is named placeholders that keep what is set on
// them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>
    /// Touches other boxes as the rotated, scaled box that it is, in world space; raycasts meet
    /// the axis-aligned box that holds it.
    /// </summary>
    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box in world space: its middle, its x, y and z axes, and its half size along them.
        /// </summary>
        internal Vector3[] GetBox()
        {
            Quaternion rotation = transform.rotation;
            return new[] { transform.TransformPoint(center), rotation * Vector3.right, rotation * Vector3.up, rotation * Vector3.forward, Vector3.Scale(transform.lossyScale, size * 0.5f) };
        }

        /// <summary>
        /// Whether two boxes from GetBox overlap: none of the 15 axes of the separating-axis test
        /// (each box's three axes and the crosses of one's with the other's) keeps them apart.
        /// Boxes that only touch do not overlap.
        /// </summary>
        internal static bool Overlap(Vector3[] a, Vector3[] b)
        {
            for (int i = 0; i < 15; i++)
            {
                Vector3 axis = i < 3 ? a[i + 1] : i < 6 ? b[i - 2] : Vector3.Cross(a[(i - 6) / 3 + 1], b[(i - 6) % 3 + 1]);
                // Crosses of parallel axes are no axis at all.
                if (Vector3.Dot(axis, axis) > 1e-10f && Math.Abs(Vector3.Dot(b[0] - a[0], axis)) >= Reach(a, axis) + Reach(b, axis))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// How far the box reaches from its middle along the axis, in the axis's lengths.
        /// </summary>
        static float Reach(Vector3[] box, Vector3 axis)
        {
            return Math.Abs(box[4].x * Vector3.Dot(box[1], axis)) + Math.Abs(box[4].y * Vector3.Dot(box[2], axis)) + Math.Abs(box[4].z * Vector3.Dot(box[3], axis));
        }

        internal void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 position = transform.position;
            Quaternion rotation = transform.rotation;
            Vector3 scale = transform.lossyScale;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int corner = 0; corner < 8; corner++)
            {
                Vector3 local = center + Vector3.Scale(size * 0.5f, new Vector3((corner & 1) == 0 ? -1 : 1, (corner & 2) == 0 ? -1 : 1, (corner & 4) == 0 ? -1 : 1));
                Vector3 p = position + rotation * Vector3.Scale(scale, local);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }

    public sealed class Collision
    {
        public GameObject gameObject { get; private set; }

        internal Collision(GameObject other)
        {
            gameObject = other;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Whether the ray meets a box within maxDistance; boxes that hold the origin are passed
        /// over.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            direction = direction.normalized;
            foreach (BoxCollider box in Host.Colliders())
            {
                box.GetBounds(out Vector3 min, out Vector3 max);
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                    float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    inside &= o > lo && o < hi;
                    if (Math.Abs(d) < 1e-8f)
                    {
                        if (o < lo || o > hi)
                        {
                            far = -1;
                        }
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>
        /// Nothing is drawn, so a screen point is its own world point.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Texture : Object
    {
        public Texture(string name)
        {
            this.name = name;
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public sealed class Mesh : Object
    {
        public Mesh(string name)
        {
            this.name = name;
        }
    }

    public sealed class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
            keywords = new HashSet<string>(source.keywords);
        }

        public Texture mainTexture
        {
            get { return properties.TryGetValue("_MainTex", out object t) ? (Texture)t : null; }
            set { properties["_MainTex"] = value; }
        }

        public Vector2 mainTextureOffset
        {
            get { return properties.TryGetValue("_MainTex_Offset", out object o) ? (Vector2)o : Vector2.zero; }
            set { properties["_MainTex_Offset"] = value; }
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            properties[propertyName + "_Offset"] = offset;
        }

        public void SetColor(string propertyName, Color color)
        {
            properties[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            return properties.TryGetValue(propertyName, out object c) ? (Color)c : Color.clear;
        }

        public void SetInt(string propertyName, int value)
        {
            properties[propertyName] = value;
        }

        public void EnableKeyword(string keyword)
        {
            keywords.Add(keyword);
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    /// <summary>
    /// material and materials give this renderer its own copies on first use, as the engine does.
    /// </summary>
    public class Renderer : Behaviour
    {
        public Material[] sharedMaterials = new Material[0];
        bool ownsMaterials;

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.sharedMaterials = (Material[])sharedMaterials.Clone();
            copy.ownsMaterials = false;
            return copy;
        }

        public Material[] materials
        {
            get
            {
                if (!ownsMaterials)
                {
                    ownsMaterials = true;
                    for (int i = 0; i < sharedMaterials.Length; i++)
                    {
                        sharedMaterials[i] = new Material(sharedMaterials[i]);
                    }
                }
                return sharedMaterials;
            }
        }

        public Material material
        {
            get { return materials[0]; }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class TrailRenderer : Renderer
    {
    }

    /// <summary>
    /// Plays with no particles: GetParticles finds none.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        public float startLifetime = 5;
        public MainModule main = new MainModule();

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public int GetParticles(Particle[] particles)
        {
            return 0;
        }

        public void SetParticles(Particle[] particles, int size)
        {
        }

        public sealed class MainModule
        {
            public int maxParticles = 1000;
        }

        public struct Particle
        {
            public Vector3 velocity;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public sealed class GUIStyleState
    {
        public Color textColor;
    }

    public sealed class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Kept for the host to read until the next frame's GUI pass.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Host.labels.Add(text);
        }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// A silent device: a one-shot prints its clip, and the source keeps whether it plays and is
    /// muted.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("audio: " + oneShot.name);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
