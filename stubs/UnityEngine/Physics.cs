// Stand-in for UnityEngine's 2D physics (and the bits of 3D physics the game names) (the engine
// cannot be had here): nothing is simulated. Bodies and colliders keep the values set on them; the
// host reports contacts itself with GameObject.SendMessage and a Collision2D it builds.
using System;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        /// <summary>Nothing is ever hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return default(RaycastHit2D); }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
    }

    public enum ForceMode2D
    {
        Force,
        Impulse,
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezeAll = 7,
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints2D constraints { get; set; }

        /// <summary>An impulse changes the velocity at once; a force acts for one fixed step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        /// <summary>The body on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class CircleCollider2D : Collider2D { }

    public abstract class Collider : Component { }

    public class SphereCollider : Collider { }

    /// <summary>A contact as the receiver sees it: collider is the other object's collider.</summary>
    public class Collision2D
    {
        /// <summary>Stand-in only: the host builds the contacts it reports.</summary>
        public Collision2D(Collider2D collider, Collider2D otherCollider = null)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
    }
}
