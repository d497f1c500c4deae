// Stand-in for the Unity engine, written for this project: 2D bodies, circle colliders and overlap
// queries. Scene.Step moves the bodies and sends the contact messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        internal Vector2 force;
        internal float angularVelocity, torque;

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

        /// <summary>An impulse changes velocity at once by force / mass; a force acts over the next physics step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) angularVelocity += torque / mass;
            else this.torque += torque;
        }
    }

    /// <summary>Every collider is a circle at its transform's position; a plain one has radius 0.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual float Radius => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    /// <summary>The other party of a collision.</summary>
    public class Collision2D
    {
        public readonly GameObject gameObject;
        public readonly Rigidbody2D rigidbody;
        public readonly Collider2D collider;

        internal Collision2D(Collider2D other)
        {
            collider = other;
            gameObject = other.gameObject;
            rigidbody = other.attachedRigidbody;
        }
    }

    public static class Physics2D
    {
        /// <summary>The first collider on the mask's layers that overlaps the circle, or null.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
            => Scene.Colliders().Find(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Scene.Overlaps(c, point, radius));

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
            => Scene.Colliders().FindAll(c => Scene.Overlaps(c, point, radius)).ToArray();
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string>();

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames) mask |= 1 << NameToLayer(layerName);
            return mask;
        }

        /// <summary>"Default" is layer 0; other names get 8, 9, ... in the order they are first named.</summary>
        public static int NameToLayer(string layerName)
        {
            if (layerName == "Default") return 0;
            if (!names.Contains(layerName)) names.Add(layerName);
            return 8 + names.IndexOf(layerName);
        }
    }
}
