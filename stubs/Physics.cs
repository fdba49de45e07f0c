// Stand-in for Unity's physics on the x-y plane: boxes the size of their transform's world scale,
// bodies that move by their velocity, bounces, contact messages and ray casts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        internal Vector3? movePosition;

        // Mass 1 and Unity's default force mode: the force acts for one physics step.
        public void AddForce(Vector3 force)
        {
            velocity += force * Physics.step;
        }

        /// <summary>
        /// Torque is ignored here, so nothing ever spins, while a Unity Rigidbody turns under it.
        /// </summary>
        public void AddTorque(Vector3 torque)
        {
        }

        public void MovePosition(Vector3 position)
        {
            movePosition = position;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal Rigidbody Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool Live
        {
            get { return enabled && gameObject.activeInHierarchy && !destroyed && !gameObject.destroyed; }
        }

        internal Vector3 Half
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                // The box is the transform's world scale on x and y alone, centred on its position
                // with no rotation, and the collider adds no size or centre of its own. A Unity
                // BoxCollider's size and center fields scale and shift it.
                return new Vector3(Math.Abs(scale.x) * 0.5f, Math.Abs(scale.y) * 0.5f, 0f);
            }
        }
    }

    public class Collision
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public const float step = 0.02f;
        private const float skin = 1e-4f;
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            contacts.Clear();
        }

        private static List<Collider> LiveColliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in Engine.Live())
            {
                foreach (Component component in go.components)
                {
                    if (component is Collider collider && collider.Live)
                    {
                        colliders.Add(collider);
                    }
                }
            }
            return colliders;
        }

        // How far two boxes overlap on x and on y; both positive means they overlap.
        private static Vector3 Overlap(Collider a, Collider b)
        {
            Vector3 ha = a.Half, hb = b.Half, pa = a.transform.position, pb = b.transform.position;
            return new Vector3(ha.x + hb.x - Math.Abs(pa.x - pb.x), ha.y + hb.y - Math.Abs(pa.y - pb.y), 0f);
        }

        internal static void Step()
        {
            foreach (GameObject go in Engine.Live())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null && go.activeInHierarchy)
                {
                    if (body.movePosition.HasValue)
                    {
                        go.transform.position = body.movePosition.Value;
                    }
                    else if (!body.isKinematic)
                    {
                        // Bodies move by their velocity alone, with no gravity. A Unity Rigidbody
                        // falls under gravity unless useGravity is turned off.
                        go.transform.position += body.velocity * step;
                    }
                    body.movePosition = null;
                }
            }

            List<Collider> colliders = LiveColliders();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = a.Body, bodyB = b.Body;
                    if (!a.Live || !b.Live || (bodyA is null && bodyB is null) || ReferenceEquals(bodyA, bodyB))
                    {
                        continue;
                    }
                    Vector3 overlap = Overlap(a, b);
                    if (overlap.x <= -skin || overlap.y <= -skin)
                    {
                        continue;
                    }
                    bool wasTouching = contacts.Contains((a, b));
                    touching.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = wasTouching ? "OnTriggerStay" : "OnTriggerEnter";
                        Notify(a, bodyA, message, b);
                        Notify(b, bodyB, message, a);
                        continue;
                    }
                    Bounce(a, bodyA, b, bodyB, overlap);
                    if (!wasTouching)
                    {
                        Notify(a, bodyA, "OnCollisionEnter", new Collision { gameObject = (bodyB?.gameObject) ?? b.gameObject });
                        Notify(b, bodyB, "OnCollisionEnter", new Collision { gameObject = (bodyA?.gameObject) ?? a.gameObject });
                    }
                }
            }
            // Pairs that stop touching are dropped with no OnTriggerExit or OnCollisionExit, and
            // solid pairs that keep touching get no OnCollisionStay. Unity sends all three
            // messages.
            contacts = touching;
        }

        private static void Notify(Collider target, Rigidbody body, string message, object argument)
        {
            Engine.Send(target.gameObject, message, argument);
            if (body != null && body.gameObject != target.gameObject)
            {
                Engine.Send(body.gameObject, message, argument);
            }
        }

        // Each body moving into the other (or any body against a collider with no body) is pushed
        // out along the axis of least overlap, its velocity on that axis reflected.
        private static void Bounce(Collider a, Rigidbody bodyA, Collider b, Rigidbody bodyB, Vector3 overlap)
        {
            if (overlap.x <= 0f || overlap.y <= 0f)
            {
                return;
            }
            bool alongX = overlap.x < overlap.y;
            Vector3 delta = a.transform.position - b.transform.position;
            float sign = (alongX ? delta.x : delta.y) >= 0f ? 1f : -1f;
            Vector3 normal = alongX ? new Vector3(sign, 0f, 0f) : new Vector3(0f, sign, 0f);
            bool pushA = Pushed(bodyA, bodyB, normal);
            bool pushB = Pushed(bodyB, bodyA, -normal);
            float share = (alongX ? overlap.x : overlap.y) / ((pushA ? 1 : 0) + (pushB ? 1 : 0) + 1e-9f);
            if (pushA)
            {
                PushOut(bodyA, normal, share);
            }
            if (pushB)
            {
                PushOut(bodyB, -normal, share);
            }
        }

        private static bool Pushed(Rigidbody body, Rigidbody other, Vector3 normal)
        {
            return body != null && !body.isKinematic && (other is null || Dot(body.velocity, normal) < 0f);
        }

        private static void PushOut(Rigidbody body, Vector3 normal, float distance)
        {
            body.transform.position += normal * distance;
            if (Dot(body.velocity, normal) < 0f)
            {
                body.velocity -= normal * (2f * Dot(body.velocity, normal));
            }
        }

        private static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float nearest = float.MaxValue;
            foreach (Collider collider in LiveColliders())
            {
                Vector3 half = collider.Half, centre = collider.transform.position;
                if (Math.Abs(origin.x - centre.x) < half.x && Math.Abs(origin.y - centre.y) < half.y)
                {
                    continue;
                }
                float enter = 0f, exit = maxDistance;
                if (Slab(origin.x, d.x, centre.x, half.x, ref enter, ref exit) && Slab(origin.y, d.y, centre.y, half.y, ref enter, ref exit) && enter < nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { collider = collider };
                }
            }
            return hitInfo.collider != null;
        }

        // Narrows [enter, exit] to where the ray is inside the box on one axis.
        private static bool Slab(float start, float dir, float centre, float half, ref float enter, ref float exit)
        {
            if (Math.Abs(dir) < 1e-9f)
            {
                return Math.Abs(start - centre) <= half;
            }
            float t1 = (centre - half - start) / dir, t2 = (centre + half - start) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
