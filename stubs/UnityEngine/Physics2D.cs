// Stand-in for the Unity engine: bodies that move by their velocity, colliders, contacts and rays.
// It has no gravity and finds no contacts of its own: the host reports them through SendMessage.
using System;
using System.Linq;

namespace UnityEngine {
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;

        /// <summary>The velocity grows by force times the step, over the mass.</summary>
        public void AddForce(Vector2 force) {
            velocity = velocity + force * (Time.deltaTime / mass);
        }

        public void AddTorque(float torque) {
            angularVelocity += torque * Time.deltaTime / mass;
        }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    /// <summary>A box of size about its transform's position plus offset, unturned.</summary>
    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public class PolygonCollider2D : Collider2D {
    }

    public class Collision2D {
        public GameObject gameObject { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct ContactPoint2D {
        public Vector2 point { get; internal set; }
    }

    public struct RaycastHit2D {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics2D {
        /// <summary>The nearest enabled box of an active object on a layer in the mask that the ray meets within the distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            var d = ((Vector3)direction).normalized;
            foreach (var box in Engine.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0)
                         .SelectMany(o => o.GetComponents<BoxCollider2D>()).Where(b => b.enabled)) {
                Vector2 centre = box.transform.position;
                float near = 0, far = distance;
                Slab(origin.x, d.x, centre.x + box.offset.x, box.size.x, ref near, ref far);
                Slab(origin.y, d.y, centre.y + box.offset.y, box.size.y, ref near, ref far);
                if (near <= far && near < hit.distance) hit = new RaycastHit2D { collider = box, distance = near };
            }
            if (hit.collider == null) hit.distance = 0;
            return hit;
        }

        // Narrows the stretch of the ray, from near to far, that lies within the box along one axis.
        static void Slab(float origin, float dir, float centre, float size, ref float near, ref float far) {
            float min = centre - size / 2 - origin, max = min + size;
            if (Math.Abs(dir) < 1e-6f) {
                if (min > 0 || max < 0) far = -1;
                return;
            }
            near = Math.Max(near, Math.Min(min / dir, max / dir));
            far = Math.Min(far, Math.Max(min / dir, max / dir));
        }
    }
}
