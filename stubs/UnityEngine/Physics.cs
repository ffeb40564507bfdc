// Stand-in for Unity's engine, written for this project: plain physics. Rigidbodies are integrated
// after the fixed-step FixedUpdates; box colliders that overlap get the enter and exit messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool useGravity = true;
        private Vector3 force;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        /// <summary>
        /// Only Impulse differs from Force here: Acceleration and VelocityChange are also stored as
        /// force, divided by mass and scaled by the step, whereas Unity ignores mass for both and
        /// applies VelocityChange at once.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Impulse)
                velocity += force / mass;
            else
                this.force += force;
        }

        internal void Step(float dt)
        {
            if (useGravity)
                velocity += Physics.gravity * dt;
            velocity += force / mass * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
            if (angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() != null)
                        return t.GetComponent<Rigidbody>();
                return null;
            }
        }

        internal virtual void WorldBox(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    // The box follows position and scale; rotation is ignored.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 middle = transform.position + Vector3.Scale(scale, center);
            Vector3 half = Vector3.Scale(scale, size) / 2;
            half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
            min = middle - half;
            max = middle + half;
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<long> ignoredLayers = new HashSet<long>();
        static List<KeyValuePair<Collider, Collider>> contacts = new List<KeyValuePair<Collider, Collider>>();

        internal static void Reset()
        {
            ignoredLayers.Clear();
            contacts.Clear();
        }

        static long LayerKey(int a, int b) { return a < b ? (long)a << 32 | (uint)b : (long)b << 32 | (uint)a; }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add(LayerKey(layer1, layer2));
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.WorldBox(out amin, out amax);
            b.WorldBox(out bmin, out bmax);
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
                body.Step(Time.fixedDeltaTime);

            Object[] colliders = Object.FindObjectsOfType(typeof(Collider));
            List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = (Collider)colliders[i], b = (Collider)colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || ignoredLayers.Contains(LayerKey(a.gameObject.layer, b.gameObject.layer)))
                        continue;
                    if (Overlap(a, b))
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }

            List<KeyValuePair<Collider, Collider>> before = contacts;
            contacts = now;
            foreach (KeyValuePair<Collider, Collider> pair in before)
                if (!now.Contains(pair) && pair.Key && pair.Value)
                    Contact(pair.Key, pair.Value, "Exit");
            foreach (KeyValuePair<Collider, Collider> pair in now)
                if (!before.Contains(pair) && pair.Key && pair.Value)
                    Contact(pair.Key, pair.Value, "Enter");
        }

        /// <summary>
        /// Only the Enter and Exit phases are sent; unlike Unity, no OnCollisionStay or
        /// OnTriggerStay arrives while a pair keeps overlapping.
        /// </summary>
        static void Contact(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Send(a.gameObject, "OnTrigger" + phase, b);
                Engine.Send(b.gameObject, "OnTrigger" + phase, a);
            }
            else
            {
                Engine.Send(a.gameObject, "OnCollision" + phase, new Collision { gameObject = b.gameObject, collider = b });
                Engine.Send(b.gameObject, "OnCollision" + phase, new Collision { gameObject = a.gameObject, collider = a });
            }
        }
    }
}
