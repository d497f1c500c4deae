// Stand-in for the Unity engine, written for this project: objects, components, the transform
// hierarchy and the MonoBehaviour calls that the game's scripts make.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal readonly int id = Scene.NextId();
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>Destroyed, or a component of a destroyed GameObject.</summary>
        bool gone => destroyed || this is Component c && c.gameObject.destroyed;

        /// <summary>False for null and for destroyed objects.</summary>
        public static implicit operator bool(Object obj) => obj is not null && !obj.gone;

        /// <summary>As in Unity: a destroyed object equals null; otherwise references are compared.</summary>
        public static bool operator ==(Object a, Object b)
            => a is null || b is null ? (a is null || a.gone) && (b is null || b.gone) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Scene.Copy(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Scene.Copy(original, position, rotation, parent);

        /// <summary>Removes the object, or only the component, at the end of the frame.</summary>
        public static void Destroy(Object obj) => Scene.Destroy(obj);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool template;

        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Scene.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>The first component that is a T, subclasses included.</summary>
        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component => (T)Scene.Add(this, typeof(T));

        /// <summary>The first active object in the scene with this name.</summary>
        public static GameObject Find(string name) => Scene.objects.Find(o => o.name == name && Scene.Live(o));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>This object's T, else the nearest parent's.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>Every T on this object and its active descendants.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            foreach (Component component in t.gameObject.components)
            {
                if (component is T match) found.Add(match);
            }
            foreach (Transform child in t.children)
            {
                if (child.gameObject.activeSelf) Collect(child, found);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls the named method after this many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Scene.calls.Add(new Scene.Call(this, methodName, time));
        public void CancelInvoke() => Scene.calls.RemoveAll(c => c.owner == this);
        public void CancelInvoke(string methodName) => Scene.calls.RemoveAll(c => c.owner == this && c.method == methodName);

        /// <summary>Runs the routine up to its first yield now, and the rest in later frames.</summary>
        public void StartCoroutine(IEnumerator routine) => Scene.Run(this, routine);
        public void StopCoroutine(IEnumerator routine) => Scene.routines.RemoveAll(r => r.routine == routine);
    }

    /// <summary>
    /// Position, scale and z angle. A child's position is its parent's plus its localPosition
    /// scaled by the parents' scale; rotation is not passed to children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion rotation { get; set; }

        Vector3 lossyScale => parentTransform is null ? localScale : Multiply(parentTransform.lossyScale, localScale);

        static Vector3 Multiply(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + Multiply(localPosition, parentTransform.lossyScale);
            set
            {
                if (parentTransform is null) { localPosition = value; return; }
                Vector3 offset = value - parentTransform.position, scale = parentTransform.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        /// <summary>The unit vector of the z angle; setting it turns the z angle to face it.</summary>
        public Vector3 right
        {
            get
            {
                double angle = rotation.z * Math.PI / 180;
                return new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0);
            }
            set => rotation = Quaternion.Euler(0, 0, (float)(Math.Atan2(value.y, value.x) * 180 / Math.PI));
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }
    }

    /// <summary>Waits this many seconds of scaled time.</summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits this many seconds of real time, so it runs on while the game is paused.</summary>
    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }
}
