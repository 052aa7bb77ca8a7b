// Stand-in for the Unity engine: sphere colliders, bodies and the contact messages between them.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        public abstract Vector3 ClosestPoint(Vector3 position);
    }

    /// <summary>
    /// The one shape: a sphere at the object's position, scale aside.
    /// </summary>
    public class SphereCollider : Collider
    {
        /// <summary>
        /// The radius is used as set, with no center offset and no transform scale, unlike Unity,
        /// which scales the sphere by the object's scale.
        /// </summary>
        public float radius = 0.5f;

        public override Vector3 ClosestPoint(Vector3 position)
        {
            var offset = position - transform.position;
            return offset.magnitude <= radius ? position : transform.position + offset.normalized * radius;
        }
    }

    public enum RigidbodyConstraints { None, FreezeAll }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Nothing here reads velocity or constraints, so setting them moves no body, unlike Unity,
        /// whose physics step moves a Rigidbody by its velocity.
        /// </summary>
        public Vector3 velocity;
    }

    public class Collision
    {
        internal Collision(Collider other) => transform = other.transform;

        /// <summary>
        /// The other object.
        /// </summary>
        public GameObject gameObject => transform.gameObject;

        public Transform transform { get; }
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            ignoredLayers.Remove((layer1, layer2));
            ignoredLayers.Remove((layer2, layer1));
            if (ignore)
                ignoredLayers.Add((layer1, layer2));
        }

        internal static void Reset()
        {
            ignoredLayers.Clear();
            touching.Clear();
        }

        /// <summary>
        /// Finds the overlapping pairs and tells both objects: Enter on the first step, Stay after;
        /// Trigger messages when either is a trigger, else Collision ones.
        /// </summary>
        internal static void Step()
        {
            var colliders = Object.FindObjectsOfType<SphereCollider>();
            var now = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < colliders.Length; i++)
                for (var j = i + 1; j < colliders.Length; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    int la = a.gameObject.layer, lb = b.gameObject.layer;
                    if (a.gameObject == b.gameObject || ignoredLayers.Contains((la, lb)) || ignoredLayers.Contains((lb, la))
                        || (a.transform.position - b.transform.position).magnitude > a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    var phase = touching.Contains((a, b)) ? "Stay" : "Enter";
                    if (a.isTrigger || b.isTrigger)
                    {
                        Tell(a, "OnTrigger" + phase, b);
                        Tell(b, "OnTrigger" + phase, a);
                    }
                    else
                    {
                        Tell(a, "OnCollision" + phase, new Collision(b));
                        Tell(b, "OnCollision" + phase, new Collision(a));
                    }
                }
            // Pairs that stop touching are dropped with no OnTriggerExit or OnCollisionExit
            // message, both of which Unity sends.
            touching = now;
        }

        static void Tell(Collider self, string message, object other)
        {
            foreach (var component in self.gameObject.components.ToArray())
                Engine.Send(component, message, other);
        }
    }
}
