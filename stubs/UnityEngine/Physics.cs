// Stand-in for Unity's physics: box colliders as axis-aligned boxes, trigger enters and raycasts against them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        [SerializeField]
        private int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { mask = value };
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
    }

    public struct Bounds
    {
        public Vector3 min;

        public Vector3 max;

        public Vector3 size
        {
            get { return max - min; }
        }

        // The box that holds a unit cube (scaled by size, moved by center) under a transform.
        internal static Bounds Around(Transform transform, Vector3 center, Vector3 size)
        {
            var bounds = new Bounds { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
            for (int corner = 0; corner < 8; corner++)
            {
                var local = new Vector3((corner & 1) == 0 ? -0.5f : 0.5f, (corner & 2) == 0 ? -0.5f : 0.5f, (corner & 4) == 0 ? -0.5f : 0.5f);
                Vector3 world = transform.TransformPoint(center + Vector3.Scale(local, size));
                bounds.min = new Vector3(Math.Min(bounds.min.x, world.x), Math.Min(bounds.min.y, world.y), Math.Min(bounds.min.z, world.z));
                bounds.max = new Vector3(Math.Max(bounds.max.x, world.x), Math.Max(bounds.max.y, world.y), Math.Max(bounds.max.z, world.z));
            }
            return bounds;
        }

        internal bool Intersects(Bounds other)
        {
            return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;
        }

        // Distance along the ray to where it enters the box; a ray that starts inside does not hit.
        internal bool Enter(Ray ray, out float distance)
        {
            float near = 0, far = float.MaxValue;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] low = { min.x, min.y, min.z };
            float[] high = { max.x, max.y, max.z };
            bool inside = true;
            for (int axis = 0; axis < 3; axis++)
            {
                inside &= origin[axis] > low[axis] && origin[axis] < high[axis];
                if (Math.Abs(direction[axis]) < 1e-8f)
                {
                    if (origin[axis] < low[axis] || origin[axis] > high[axis])
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (low[axis] - origin[axis]) / direction[axis];
                float t2 = (high[axis] - origin[axis]) / direction[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return !inside && near <= far;
        }
    }

    public class Collider : Behaviour
    {
        public virtual Bounds bounds
        {
            get { return Bounds.Around(transform, Vector3.zero, Vector3.one); }
        }
    }

    public class BoxCollider : Collider
    {
        public bool isTrigger;

        public Vector3 center;

        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return Bounds.Around(transform, center, size); }
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool hit = false;
            foreach (BoxCollider box in Component.all.OfType<BoxCollider>().Where(b => b.isActiveAndEnabled && (layerMask & (1 << b.gameObject.layer)) != 0))
            {
                if (box.bounds.Enter(ray, out float distance) && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance };
                    hit = true;
                }
            }
            return hit;
        }

        // OnTriggerEnter to both sides when a trigger box starts to overlap another collider.
        internal static void SendTriggerEnters()
        {
            Collider[] colliders = Component.all.OfType<Collider>().Where(c => c.isActiveAndEnabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            foreach (BoxCollider trigger in colliders.OfType<BoxCollider>().Where(b => b.isTrigger))
            {
                foreach (Collider other in colliders)
                {
                    if (other.gameObject != trigger.gameObject && trigger.bounds.Intersects(other.bounds))
                    {
                        now.Add((trigger, other));
                        if (!touching.Contains((trigger, other)))
                        {
                            SendTo(trigger.gameObject, other);
                            SendTo(other.gameObject, trigger);
                        }
                    }
                }
            }
            touching = now;
        }

        private static void SendTo(GameObject gameObject, Collider collider)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    Messages.Send(behaviour, "OnTriggerEnter", collider);
                }
            }
        }
    }

    public class Renderer : Component
    {
        public Bounds bounds
        {
            get { return Bounds.Around(transform, Vector3.zero, Vector3.one); }
        }
    }

    public class MeshRenderer : Renderer
    {
        public Material sharedMaterial;
    }
}
