// Stand-in for Unity's cameras, lights, renderers, materials, particles and audio (the engine is
// not part of this project): cameras project with a plain perspective or orthographic view of the
// screen (a canvas's camera sees its canvas filling the screen); the rest keep their flags and values,
// as nothing is drawn or heard here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged MainCamera, or else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in GameObject.AllActive())
                    foreach (Component c in go.components)
                    {
                        if (!(c is Camera cam) || !cam.enabled) continue;
                        if (go.CompareTag("MainCamera")) return cam;
                        if (first == null) first = cam;
                    }
                return first;
            }
        }

        // Half the width and height of the view at a depth (the same at every depth when orthographic).
        Vector2 HalfView(float depth)
        {
            float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            float h = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // The canvas this camera draws fills its view, as Unity places it in front of it (its own
            // transform is left where the code put it): a point is seen where it stands on the canvas.
            foreach (GameObject go in GameObject.AllActive())
                foreach (Component c in go.components)
                    if (c is Canvas canvas && canvas.worldCamera == this && canvas.renderMode == RenderMode.ScreenSpaceCamera)
                        return EventSystems.PointerInput.CanvasPoint((RectTransform)go.transform, position, canvas.planeDistance);
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView(v.z);
            return new Vector3((v.x / half.x + 1f) * 0.5f * Screen.width, (v.y / half.y + 1f) * 0.5f * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView(position.z);
            Vector3 v = new Vector3((position.x / Screen.width * 2f - 1f) * half.x, (position.y / Screen.height * 2f - 1f) * half.y, position.z);
            return transform.position + transform.rotation * v;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 further = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, further - near);
        }
    }

    public sealed class Light : Behaviour
    {
        public int cullingMask = -1;
    }

    public class Renderer : Component
    {
        Material[] shared;
        bool instanced;

        public bool enabled { get; set; } = true;

        // A renderer of art the project does not hold has blank materials (one, but where Prefabs names more), named for its object.
        Material[] Shared
        {
            get
            {
                if (shared != null) return shared;
                shared = new Material[Prefabs.MaterialCount(transform)];
                for (int i = 0; i < shared.Length; i++) shared[i] = new Material { name = gameObject.name };
                return shared;
            }
        }

        public Material sharedMaterial { get { return Shared.Length > 0 ? Shared[0] : null; } }
        public Material[] sharedMaterials
        {
            get { return (Material[])Shared.Clone(); }
            set { shared = (Material[])value.Clone(); instanced = false; }
        }

        /// <summary>This renderer's own copies of its materials, made on first use, as in Unity.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    shared = Array.ConvertAll(Shared, m => m == null ? null : new Material(m));
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
        }
        public Material material { get { Material[] m = materials; return m.Length > 0 ? m[0] : null; } }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
    }

    public sealed class Mesh : Object { }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>Shaders are not written here: every name finds a shader of that name.</summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values;

        public Shader shader;

        internal Material()
        {
            values = new Dictionary<string, object>();
            shader = Shader.Find("Standard");
        }
        internal Material(Material source)
        {
            values = new Dictionary<string, object>(source.values);
            shader = source.shader;
            name = source.name;
        }

        public Texture mainTexture { get { return (Texture)Get("_MainTex"); } set { SetTexture("_MainTex", value); } }

        object Get(string property) { return values.TryGetValue(property, out object v) ? v : null; }

        public void SetColor(string property, Color value) { values[property] = value; }
        public Color GetColor(string property) { return Get(property) is Color c ? c : default(Color); }
        public void SetFloat(string property, float value) { values[property] = value; }
        public void SetTexture(string property, Texture value) { values[property] = value; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    /// <summary>Keeps its clip and flags; nothing is heard.</summary>
    public sealed class AudioSource : Behaviour
    {
        bool playing, paused;

        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        public bool isPlaying { get { return playing && !paused && running; } }

        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class AudioClip : Object { }
}
