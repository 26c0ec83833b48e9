// Stand-in for the engine's physics and camera (the engine can't run here), in a plain form:
// every collider is an axis-aligned box around its object's world position, rotation and scale
// left out; trigger contacts are found once a frame, and a character controller stops short of
// solid boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center, size = new Vector3(1, 1, 1);

        internal Vector3 Min(Vector3 shift) => transform.position + center - size / 2 + shift;
        internal Vector3 Max(Vector3 shift) => transform.position + center + size / 2 + shift;

        /// <summary>Off, or on an object whose body or controller doesn't detect collisions: no contact.</summary>
        internal bool Live => enabled && !destroyed && gameObject.InPlay
            && (GetComponent<Rigidbody>()?.detectCollisions ?? true) && (GetComponent<CharacterController>()?.detectCollisions ?? true);

        internal bool Overlaps(Collider other, Vector3 shift)
        {
            Vector3 min = Min(shift), max = Max(shift), otherMin = other.Min(Vector3.zero), otherMax = other.Max(Vector3.zero);
            for (int i = 0; i < 3; i++)
                if (min[i] >= otherMax[i] || otherMin[i] >= max[i]) return false;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        public bool detectCollisions = true;

        /// <summary>
        /// Moves along each axis in turn. A step into a solid box outside this object's own tree,
        /// one not already overlapped, is not taken: both sides hear of the contact.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            for (int i = 0; i < 3; i++)
            {
                if (motion[i] == 0) continue;
                var step = Vector3.zero;
                step[i] = motion[i];
                var blocker = Physics.Colliders().FirstOrDefault(c =>
                    !c.isTrigger && !transform.Holds(c.transform) && Overlaps(c, step) && !Overlaps(c, Vector3.zero));
                if (blocker is null)
                {
                    transform.position += step;
                    continue;
                }
                Host.SendAll(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = blocker });
                Host.SendAll(blocker.gameObject, "OnCollisionEnter", new Collision { gameObject = gameObject });
            }
        }
    }

    /// <summary>Mass 1 and no gravity: forces change the velocity, and the velocity moves the object each frame.</summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true, detectCollisions = true;
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Colliders() => Host.InPlay<Collider>().Where(c => c.Live).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity);

        /// <summary>The nearest collider, triggers included, that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (var c in Colliders())
            {
                Vector3 min = c.Min(Vector3.zero), max = c.Max(Vector3.zero);
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(ray.direction[i]) < 1e-9)
                    {
                        if (ray.origin[i] <= min[i] || ray.origin[i] >= max[i]) exit = float.NegativeInfinity;
                        continue;
                    }
                    float a = (min[i] - ray.origin[i]) / ray.direction[i], b = (max[i] - ray.origin[i]) / ray.direction[i];
                    enter = Math.Max(enter, Math.Min(a, b));
                    exit = Math.Min(exit, Math.Max(a, b));
                }
                if (enter >= 0 && enter <= exit && enter <= maxDistance && enter < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = enter };
            }
            return hitInfo.collider != null;
        }

        /// <summary>True when a collider on a layer in the mask comes within radius of position.</summary>
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            Colliders().Any(c => ((1 << c.gameObject.layer) & layerMask) != 0 && Distance(position, c) <= radius);

        static float Distance(Vector3 point, Collider c)
        {
            Vector3 min = c.Min(Vector3.zero), max = c.Max(Vector3.zero), nearest = point;
            for (int i = 0; i < 3; i++) nearest[i] = Math.Clamp(point[i], min[i], max[i]);
            return Vector3.Distance(point, nearest);
        }

        /// <summary>
        /// Once a frame after Update: bodies move by their velocity, then each pair of overlapping
        /// colliders with a trigger among them is told when it starts and when it ends.
        /// </summary>
        internal static void Simulate()
        {
            foreach (var body in Host.InPlay<Rigidbody>())
                body.transform.position += body.velocity * Time.deltaTime;

            var live = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && live[i].Overlaps(live[j], Vector3.zero))
                        now.Add((live[i], live[j]));

            foreach (var (a, b) in now.Where(p => !touching.Contains(p)))
            {
                Host.SendAll(a.gameObject, "OnTriggerEnter", b);
                Host.SendAll(b.gameObject, "OnTriggerEnter", a);
            }
            // A collider that is switched off or destroyed leaves its pairs without a word.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live))
            {
                Host.SendAll(a.gameObject, "OnTriggerExit", b);
                Host.SendAll(b.gameObject, "OnTriggerExit", a);
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }

    /// <summary>An orthographic camera: it sees orthographicSize above and below its centre.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The enabled camera on the active object tagged "MainCamera".</summary>
        public static Camera main => Host.InPlay<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        float Height => 2 * orthographicSize;
        float Width => Height * Screen.width / Screen.height;

        /// <summary>Starts on the camera's plane under the screen point and runs along its forward axis.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            var offset = new Vector3((pos.x / Screen.width - 0.5f) * Width, (pos.y / Screen.height - 0.5f) * Height, 0);
            return new Ray(transform.position + transform.rotation * offset, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / Width + 0.5f) * Screen.width, (local.y / Height + 0.5f) * Screen.height, local.z);
        }
    }
}
