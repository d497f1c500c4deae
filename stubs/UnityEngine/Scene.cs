// Stand-in for the Unity engine, written for this project: the host's part. The host builds the
// scene in code, marks templates (prefabs) with Template, and calls Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Scene
    {
        internal class Call
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float due;
            internal readonly int frame = Scene.frame;

            internal Call(MonoBehaviour owner, string method, float delay)
            {
                this.owner = owner;
                this.method = method;
                due = time + delay;
            }
        }

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator routine;
            internal object wait;
            internal float since, realSince;
            internal int frame;

            internal bool Due() => wait is WaitForSeconds w ? time >= since + w.seconds
                : wait is WaitForSecondsRealtime r ? realtime >= realSince + r.seconds : Scene.frame > frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Call> calls = new List<Call>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(int, int)> contacts = new HashSet<(int, int)>();
        static float time, realtime;
        static int frame, ids;

        internal static int NextId() => ++ids;

        /// <summary>Empties the scene and restarts time, for a new level.</summary>
        public static void Clear()
        {
            objects.Clear();
            components.Clear();
            calls.Clear();
            routines.Clear();
            doomed.Clear();
            contacts.Clear();
            time = realtime = 0;
            frame = 0;
            Time.timeScale = 1;
        }

        /// <summary>Marks an object as a template: it and its children stay out of the scene until copied.</summary>
        public static GameObject Template(GameObject obj)
        {
            obj.template = true;
            return obj;
        }

        /// <summary>One frame: Awake and Start, Update, Invoke calls and coroutines, physics, then Destroy.</summary>
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            realtime += seconds;
            for (int i = 0; i < components.Count; i++)
            {
                // Unlike Unity, which runs Awake inside AddComponent on an active object, this
                // stub runs Awake for added components at the start of the next Step. Copies made
                // by Instantiate are woken at once.
                if (components[i] is MonoBehaviour b && !b.awoken && Live(b)) Wake(b);
            }
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is MonoBehaviour b && b.awoken && !b.started && b.enabled && Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.started && b.enabled && Live(b)) Send(b, "Update");
            }
            for (Call call; (call = calls.Find(c => c.due <= time && c.frame < frame)) != null;)
            {
                calls.Remove(call);
                if (!call.owner.destroyed) Send(call.owner, call.method);
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!Live(r.owner)) routines.Remove(r);
                else if (r.Due()) Advance(r);
            }
            // Physics steps once per Step with the frame's scaled delta. Unity instead steps 2D
            // physics on a fixed timestep, and this stub never sends FixedUpdate.
            if (Time.deltaTime > 0) Physics(Time.deltaTime);
            for (int i = 0; i < doomed.Count; i++)
            {
                if (doomed[i] is GameObject obj) Remove(obj);
                else Remove((Component)doomed[i]);
            }
            doomed.Clear();
        }

        internal static bool Live(Component c) => !c.destroyed && Live(c.gameObject);

        /// <summary>In the scene (no template above it), active with all its parents, and not destroyed.</summary>
        internal static bool Live(GameObject obj)
        {
            for (Transform t = obj.transform; t is not null; t = t.parent)
            {
                if (t.gameObject.destroyed || !t.gameObject.activeSelf || t.gameObject.template) return false;
            }
            return true;
        }

        static void Wake(MonoBehaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
        }

        /// <summary>
        /// Calls the method of that name, of any access, on the most derived class that declares it.
        /// An exception is logged and the frame goes on.
        /// </summary>
        static void Send(MonoBehaviour target, string name, params object[] args)
        {
            if (!methods.TryGetValue((target.GetType(), name), out MethodInfo method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                }
                methods[(target.GetType(), name)] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, routine = routine };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            bool more = false;
            try
            {
                more = r.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.routine.Current;
            r.since = time;
            r.realSince = realtime;
            r.frame = frame;
        }

        internal static void Destroy(Object obj)
        {
            if (obj) doomed.Add(obj);
        }

        static void Remove(GameObject obj)
        {
            if (obj.destroyed) return;
            foreach (Transform child in obj.transform.children.ToArray()) Remove(child.gameObject);
            foreach (Component c in obj.components.ToArray()) Remove(c);
            obj.transform.parent = null;
            obj.destroyed = true;
            objects.Remove(obj);
        }

        static void Remove(Component c)
        {
            if (c.destroyed || c is Transform) return;
            if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            components.Remove(c);
        }

        internal static Component Add(GameObject obj, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = obj;
            Fill(c, 0);
            obj.components.Add(c);
            components.Add(c);
            return c;
        }

        /// <summary>The fields Unity saves with a scene: public ones of types it can save.</summary>
        static IEnumerable<FieldInfo> Fields(Type type) => type.GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Where(f => !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                && (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType)
                    || f.FieldType.IsArray || IsList(f.FieldType) || IsCustom(f.FieldType)));

        static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>A [Serializable] class of the game's own.</summary>
        static bool IsCustom(Type type) => type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly;

        /// <summary>As a loaded scene has them: saved strings, lists, arrays and [Serializable] classes are never null.</summary>
        static void Fill(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null || depth > 6) continue;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsCustom(t))
                {
                    object made = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
                    Fill(made, depth + 1);
                    f.SetValue(target, made);
                }
            }
        }

        /// <summary>
        /// Instantiate: copies the whole hierarchy into the scene. Saved fields are copied, with
        /// references into the copied hierarchy pointed at the copies; the copies' Awake runs now.
        /// </summary>
        internal static T Copy<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = Clone(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.parent = parent;
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                foreach (FieldInfo f in Fields(pair.Key.GetType())) f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
            }
            foreach (Object copy in map.Values.ToArray())
            {
                if (copy is MonoBehaviour b && Live(b)) Wake(b);
            }
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) map[c] = Add(copy, c.GetType());
            }
            foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object obj) return map.TryGetValue(obj, out Object copy) ? copy : obj;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copied = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copied.SetValue(Map(array.GetValue(i), map), i);
                return copied;
            }
            if (IsList(type))
            {
                IList copied = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copied.Add(Map(item, map));
                return copied;
            }
            if (!IsCustom(type)) return value;
            object made = RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo f in Fields(type)) f.SetValue(made, Map(f.GetValue(value), map));
            return made;
        }

        internal static List<Collider2D> Colliders() => components.OfType<Collider2D>().Where(c => c.enabled && Live(c)).ToList();

        internal static bool Overlaps(Collider2D c, Vector2 point, float radius) => Vector2.Distance(c.transform.position, point) < c.Radius + radius;

        /// <summary>
        /// Moves the bodies, pushes solid bodies out of solid colliders that have no body, and sends
        /// the trigger and collision messages.
        /// </summary>
        static void Physics(float dt)
        {
            foreach (Rigidbody2D body in components.OfType<Rigidbody2D>().Where(Live).ToArray())
            {
                // Gravity is fixed at -9.81 on y here, whereas Unity reads the settable
                // Physics2D.gravity.
                body.velocity += (body.force / body.mass + new Vector2(0, -9.81f) * body.gravityScale) * dt;
                body.angularVelocity += body.torque / body.mass * dt;
                body.force = Vector2.zero;
                body.torque = 0;
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
                body.transform.rotation = Quaternion.Euler(0, 0, body.transform.rotation.z + body.angularVelocity * dt);
            }
            List<Collider2D> colliders = Colliders();
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (!a.enabled || !b.enabled || !Live(a) || !Live(b) || bodyA is not null && ReferenceEquals(bodyA, bodyB)
                        || !Overlaps(a, b.transform.position, b.Radius)) continue;
                    (int, int) pair = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    bool first = now.Add(pair) && !contacts.Contains(pair);
                    if (a.isTrigger || b.isTrigger)
                    {
                        // When a pair stops overlapping, no OnTriggerExit2D is sent, unlike Unity.
                        string message = first ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        Tell(a, message, b);
                        Tell(b, message, a);
                        continue;
                    }
                    // Only a body touching a collider that has no body is pushed out. Two bodies
                    // pass through each other here, whereas Unity separates dynamic bodies.
                    if (bodyA is not null && bodyB is null) PushOut(bodyA, a, b);
                    if (bodyB is not null && bodyA is null) PushOut(bodyB, b, a);
                    // Only OnCollisionEnter2D is sent. This stub sends no OnCollisionStay2D or
                    // OnCollisionExit2D, which Unity does send.
                    if (first && (bodyA is not null || bodyB is not null))
                    {
                        Tell(a, "OnCollisionEnter2D", new Collision2D(b));
                        Tell(b, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            }
            contacts = now;
        }

        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D other)
        {
            Vector2 apart = own.transform.position - other.transform.position;
            float distance = apart.Length();
            Vector2 normal = distance > 0 ? apart / distance : new Vector2(0, 1);
            body.transform.position = body.transform.position + (Vector3)(normal * (own.Radius + other.Radius - distance));
            float into = body.velocity.x * normal.x + body.velocity.y * normal.y;
            if (into < 0) body.velocity -= normal * into;
        }

        /// <summary>Sends a contact message to the scripts on the collider's object and on its body's object.</summary>
        static void Tell(Collider2D own, string message, object other)
        {
            List<Component> targets = new List<Component>(own.gameObject.components);
            Rigidbody2D body = own.attachedRigidbody;
            if (body is not null && !ReferenceEquals(body.gameObject, own.gameObject)) targets.AddRange(body.gameObject.components);
            foreach (MonoBehaviour b in targets.OfType<MonoBehaviour>()) Send(b, message, other);
        }
    }
}
