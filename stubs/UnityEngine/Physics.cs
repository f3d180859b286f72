// Stand-in for Unity's colliders, Physics raycasts and layers (the engine is not part of this
// project): a ray hits the nearest enabled collider of an active object on a layer of the mask,
// tested against the collider's axis-aligned bounds.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's own layers and the project's (as its tag manager names them; Enum_Layer mirrors them).
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Floor", "FeedFSM", "ActThings", "PetShadow", "FlareLayer", "Animals", "Stage", "pet1",
            "pet2", "pet3", "pet4", "pet5", "UIPet", "Wall", "LeftWall", "RightWall",
            "Furniture", "ActiveFurniture", "", "", "", "", "", "",
        };

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < names.Length ? names[layer] : "";
        }
    }

    /// <summary>A plain collider: a unit box around its object, scaled with it.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal virtual Bounds WorldBounds { get { return Box(Vector3.zero, Vector3.one); } }

        // The world box around a local box of the transform.
        internal Bounds Box(Vector3 center, Vector3 size)
        {
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
                Vector3 p = transform.TransformPoint(corner);
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds { get { return Box(center, size); } }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Bounds WorldBounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * (r * 2f));
            }
        }
    }

    public sealed class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public float slopeLimit = 45f;
        public float stepOffset = 0.3f;
        public float skinWidth = 0.08f;

        internal override Bounds WorldBounds
        {
            get { return Box(center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f)); }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray, out RaycastHit hit, maxDistance, layerMask);
        }

        /// <summary>The nearest collider along the ray; one the ray starts inside is not hit, as in Unity.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (GameObject go in GameObject.AllActive())
            {
                if ((layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is Collider col) || !col.enabled) continue;
                    Bounds b = col.WorldBounds;
                    if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > maxDistance) continue;
                    if (found && d >= hitInfo.distance) continue;
                    hitInfo = new RaycastHit { collider = col, point = ray.GetPoint(d), distance = d };
                    found = true;
                }
            }
            return found;
        }
    }
}
