// Part of the engine stand-in: renderers, materials, textures, cameras, animations, particles, colliders and Physics.Raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = { new Material() };

        public bool enabled { get; set; } = true;
        public Material material
        {
            // The stored material itself is handed out; Unity instead instantiates a copy for this
            // renderer, so here renderers given one material share its changes.
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        // As in Unity, the getter hands out a new array of the renderer's materials.
        public Material[] materials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        internal override void OnCloned()
        {
            mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m));
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    // Looks along +z; the view is 2 * orthographicSize world units high.
    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float depth { get; set; }
        public float orthographicSize { get; set; } = 5;

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            float h = Screen.height, w = Screen.width, size = orthographicSize;
            // The ray is always orthographic and uses the whole screen; Unity follows the camera's
            // projection, viewport rect and rotation.
            var offset = new Vector3((p.x - w / 2) / h * 2 * size, (p.y - h / 2) / h * 2 * size, 0);
            return new Ray(transform.position + offset, Vector3.forward);
        }

        public static Camera main
        {
            get
            {
                foreach (var cam in Host.Cameras()) if (cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    [Serializable]
    public class AnimationState
    {
        internal bool playing;
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float length { get { return clip != null ? clip.length : 0; } }
        public float speed { get; set; } = 1;
        public float time { get; set; }
        public static implicit operator bool(AnimationState s) { return s != null; }
    }

    // Plays named clips: a playing state's time runs with the frame until the clip's length.
    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool animateOnlyIfVisible { get; set; } = true;

        public AnimationState this[string name]
        {
            get { foreach (var s in states) if (s.name == name) return s; return null; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip });
            if (this.clip == null) this.clip = clip;
        }

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null) return false;
            foreach (var s in states) s.playing = false;
            // Every call rewinds to 0; in Unity, playing a clip that is already playing does not
            // rewind it.
            state.time = 0;
            state.playing = true;
            return true;
        }

        internal void Advance(float dt)
        {
            foreach (var s in states)
            {
                if (!s.playing) continue;
                s.time += dt * s.speed;
                // There is no wrap mode: every clip stops at its end, where Unity can loop it.
                if (s.length <= 0 || s.time >= s.length) s.playing = false;
            }
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        // Particles emitted by Emit so far (there is no simulation to let them die).
        public int particleCount { get; private set; }
        public void Emit() { particleCount++; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    // Axis-aligned box: transform.position + center ± size / 2.
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        // The nearest enabled collider box of an active object that the ray meets.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (var c in Host.LiveComponents<Collider>())
            {
                if (!c.enabled) continue;
                var box = c as BoxCollider;
                Vector3 center = c.transform.position + (box != null ? box.center : Vector3.zero);
                // Colliders other than BoxCollider count as a unit cube, and boxes ignore rotation
                // and scale, which Unity's colliders follow.
                Vector3 half = (box != null ? box.size : Vector3.one) / 2;
                if (Hit(ray, center - half, center + half, out float d) && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d };
                }
            }
            return hitInfo.collider != null;
        }

        // Slab test; a ray that starts inside the box hits it at distance 0.
        static bool Hit(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            double tMin = double.NegativeInfinity, tMax = double.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
                    continue;
                }
                double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            // Unity does not report a collider that contains the ray's origin.
            distance = (float)Math.Max(tMin, 0);
            return tMax >= Math.Max(tMin, 0);
        }
    }
}
