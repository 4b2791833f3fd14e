// Stand-in for the Unity engine: the frame loop, script messages, copying, plain physics and audio time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame counts as exactly this long before scaling, unlike Unity, where deltaTime
        /// follows the real time each frame took. For example, six frames at timeScale 1 make 0.1 s
        /// and so five FixedUpdate steps of 0.02 s.
        /// </summary>
        internal const float FrameTime = 1f / 60f;
        public static bool Quitting;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool running;
        static float fixedTime;

        public static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            assets.Clear();
            Input.Clear();
            Time.time = Time.deltaTime = fixedTime = 0;
            Time.timeScale = 1;
            Screen.SetResolution(1280, 720, false);
            running = Quitting = false;
            EventSystems.EventSystem.current = null;
        }

        public static void Frame()
        {
            if (!running)
            {
                // The loaded scene wakes in the order it was made.
                running = true;
                foreach (GameObject go in objects.ToArray()) if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) Wake(c);
            }
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour script in Live()) StartOnce(script);
            fixedTime += Time.deltaTime;
            while (Time.timeScale > 0 && fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Phase("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Phase("Update");
            Phase("LateUpdate");
            foreach (GameObject go in objects.ToArray()) if (go.activeInHierarchy) foreach (AudioSource source in go.components.OfType<AudioSource>()) source.Advance(FrameTime);
            FlushDestroyed();
            Input.EndFrame();
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled && s.awoken).ToList();
        }

        static void StartOnce(MonoBehaviour script)
        {
            if (script.started) return;
            script.started = true;
            Send(script, "Start");
        }

        static void Phase(string message)
        {
            foreach (MonoBehaviour script in Live())
            {
                if (script.destroyed || !script.enabled || !script.gameObject.activeInHierarchy) continue;
                StartOnce(script);
                Send(script, message);
            }
        }

        /// <summary>
        /// Destroyed objects and components get no OnDisable or OnDestroy here, unlike Unity, which
        /// sends both to each destroyed script.
        /// </summary>
        static void FlushDestroyed()
        {
            Object[] queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object obj in queue)
            {
                if (obj is GameObject go) DestroyTree(go);
                else if (obj is Component c && !c.destroyed)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else obj.destroyed = true;
            }
            objects.RemoveAll(o => o.destroyed);
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
            go.transform.SetParent(null);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            c.name = go.name;
            go.components.Add(c);
        }

        internal static void Wake(Component c)
        {
            // Before the first Frame this returns at once, so components added then get no Awake
            // or OnEnable until the wake pass that opens that Frame. In Unity, adding a component
            // to an active object calls Awake immediately.
            if (!running || c.gameObject.isPrefab || c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                c.Woke();
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled) Send(c, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            Transform[] children = go.transform.children.ToArray();
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in children) Activate(child.gameObject);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
            }
            return methods[(type, name)] = found;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m != null) Call(c, m, m.GetParameters().Length == 0 ? new object[0] : args);
        }

        // An exception from a script is printed and the frame goes on, as in the engine.
        internal static void Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(c.GetType().Name + "." + m.Name + ": " + e.InnerException);
            }
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            // Only enabled behaviours receive the message, unlike Unity, which also delivers
            // collision and trigger messages to disabled scripts.
            foreach (Component c in go.components.ToArray()) if (c is Behaviour b && b.enabled) Send(c, message, arg);
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = position.HasValue ? rotation : source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is MonoBehaviour) CopyFields(pair.Key, pair.Value, map);
            }
            Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (!source.activeSelf) copy.SetActive(false);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component made = c is MonoBehaviour && c.GetType().Assembly != typeof(Engine).Assembly ? (Component)Activator.CreateInstance(c.GetType(), true) : c.Copy();
                if (c is Behaviour b) ((Behaviour)made).enabled = b.enabled;
                Attach(copy, made);
                map[c] = made;
            }
            foreach (Transform child in source.transform) CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        // Public fields of a script are copied; objects inside the copied hierarchy point at their copies.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                // Only public fields are copied, so a private field marked SerializeField keeps
                // its constructor value in the copy, unlike Unity, which copies it too.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj) return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is string))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        internal static class Physics
        {
            static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

            /// <summary>
            /// Collider boxes use center and size as they are and ignore the transform's scale and
            /// rotation, unlike Unity, where a box collider scales and turns with its object.
            /// </summary>
            static Vector3 Min(Collider c) { return c.transform.position + c.center - c.size * 0.5f; }
            static Vector3 Max(Collider c) { return c.transform.position + c.center + c.size * 0.5f; }
            static bool Live(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

            static bool Overlaps(Collider a, Collider b, bool yToo)
            {
                Vector3 amin = Min(a), amax = Max(a), bmin = Min(b), bmax = Max(b);
                return amin.x < bmax.x && bmin.x < amax.x && amin.z < bmax.z && bmin.z < amax.z && (!yToo || (amin.y < bmax.y && bmin.y < amax.y));
            }

            /// <summary>
            /// A body only comes to rest on the top face of a solid collider while it falls, and
            /// sideways or upward contacts pass through. Unity's physics resolves contacts in every
            /// direction.
            /// </summary>
            internal static void Step(float dt)
            {
                List<Collider> colliders = objects.SelectMany(o => o.components.OfType<Collider>()).Where(Live).ToList();
                foreach (Rigidbody body in objects.SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
                {
                    Collider own = body.GetComponent<Collider>();
                    if (!body || !Live(own)) continue;
                    if (body.useGravity) body.velocity += gravity * dt;
                    body.velocity += body.force * dt;
                    body.force = Vector3.zero;
                    float oldBottom = Min(own).y;
                    body.transform.position += body.velocity * dt;

                    Collider ground = null;
                    if (body.velocity.y < 0)
                    {
                        foreach (Collider c in colliders)
                        {
                            float top = Max(c).y;
                            if (c.isTrigger || c.gameObject == body.gameObject || !Overlaps(own, c, false)) continue;
                            if (oldBottom >= top - 1e-4f && Min(own).y <= top && (ground == null || top > Max(ground).y)) ground = c;
                        }
                    }
                    if (ground != null)
                    {
                        body.transform.position += Vector3.up * (Max(ground).y - Min(own).y);
                        body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
                    }
                    Collider last = body.ground;
                    body.ground = ground;
                    if (last && last != ground) Touch(body, last, "OnCollisionExit");
                    if (ground != null) Touch(body, ground, last == ground ? "OnCollisionStay" : "OnCollisionEnter");

                    foreach (Collider trigger in colliders.Where(c => c.isTrigger && c.gameObject != body.gameObject).ToList())
                    {
                        bool inside = Live(own) && Live(trigger) && Overlaps(own, trigger, true);
                        if (inside && body.inside.Add(trigger))
                        {
                            SendToObject(body.gameObject, "OnTriggerEnter", trigger);
                            SendToObject(trigger.gameObject, "OnTriggerEnter", own);
                        }
                        else if (!inside) body.inside.Remove(trigger);
                    }
                }
            }

            static void Touch(Rigidbody body, Collider other, string message)
            {
                SendToObject(body.gameObject, message, new Collision(other));
                SendToObject(other.gameObject, message, new Collision(body.GetComponent<Collider>()));
            }
        }
    }
}
