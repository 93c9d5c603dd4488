// Stand-in for the Unity engine's player loop, for the example to drive: scene building and loading,
// Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy, coroutines, messages, Instantiate,
// trigger overlaps and rigidbody spin, and the input of one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static bool loading;
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int sceneToLoad = -1;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static HashSet<(Component, Component)> overlaps = new HashSet<(Component, Component)>();

        /// <summary>What the engine and the stand-ins reported since the caller last cleared it.</summary>
        public static List<string> log = new List<string>();

        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as Unity does.</summary>
        public static List<Exception> errors = new List<Exception>();

        public static bool quitRequested;

        public static void Start(string dataPath, int firstScene, Dictionary<int, Action> sceneBuilders)
        {
            Application.persistentDataPath = dataPath;
            scenes = sceneBuilders;
            Build(firstScene);
        }

        public static void Tap(Vector3 screenPosition)
        {
            Input.mousePosition = screenPosition;
            Input.mouseDown = true;
        }

        public static void KeyUp(KeyCode key) { Input.keyUp = key; }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.isActiveAndEnabled))
                Call(behaviour, "OnApplicationPause", paused);
        }

        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            RunStarts();
            // Physics runs once per frame with that frame's delta time, and no FixedUpdate message
            // is ever sent, whereas Unity steps physics and calls FixedUpdate at fixed intervals,
            // zero or several times in one frame.
            if (Time.deltaTime > 0) Physics(Time.deltaTime);
            foreach (MonoBehaviour behaviour in Behaviours()) if (behaviour.started && behaviour.isActiveAndEnabled) Call(behaviour, "Update");
            foreach (Animator animator in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Animator>().ToList())
                if (animator.isActiveAndEnabled) animator.Step(Time.deltaTime);
            RunCoroutines();
            foreach (MonoBehaviour behaviour in Behaviours()) if (behaviour.started && behaviour.isActiveAndEnabled) Call(behaviour, "LateUpdate");
            foreach (Object obj in destroyQueue.ToArray()) DestroyNow(obj);
            destroyQueue.Clear();
            if (sceneToLoad >= 0)
            {
                foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToArray()) DestroyNow(root);
                coroutines.Clear();
                overlaps.Clear();
                int index = sceneToLoad;
                sceneToLoad = -1;
                Build(index);
            }
            Input.mouseDown = false;
            Input.keyUp = null;
        }

        internal static void LoadScene(int index) { sceneToLoad = index; }

        static void Build(int index)
        {
            loading = true;
            scenes[index]();
            loading = false;
            SceneManager.activeScene = new Scene { buildIndex = index, name = "Scene" + index };
            foreach (GameObject go in objects.ToArray())
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                    if (go.activeInHierarchy && !behaviour.awoken) Enable(behaviour);
            SceneManager.RaiseLoaded();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray());
        }

        static void RunStarts()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = Behaviours().Where(b => b.awoken && !b.started && !b.destroyed && b.isActiveAndEnabled).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in waiting)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        // ---- activation and destruction ----

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            if (root.activeInHierarchy) Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children) if (child.gameObject.active) Collect(child.gameObject, list);
        }

        internal static void ActiveChanged(GameObject go, bool was, List<GameObject> before)
        {
            if (loading || was == go.activeInHierarchy) return;
            if (was)
            {
                Deactivate(before);
                return;
            }
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject o in all)
                foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToArray())
                    if (o.activeInHierarchy) Enable(behaviour);
        }

        static void Deactivate(List<GameObject> wereActive)
        {
            foreach (GameObject o in wereActive)
            {
                // An animator starts its clip again when its object comes back.
                foreach (Animator animator in o.components.OfType<Animator>()) animator.clipTime = 0;
                foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToArray())
                {
                    behaviour.StopAllCoroutines();
                    if (behaviour.awoken && behaviour.enabled) Call(behaviour, "OnDisable");
                }
            }
        }

        internal static void Enable(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.isActiveAndEnabled && !behaviour.destroyed) Call(behaviour, "OnEnable");
        }

        static void DestroyNow(Object obj)
        {
            var go = (GameObject)obj;
            if (go.destroyed) return;
            Deactivate(Subtree(go));
            var all = new List<GameObject> { go };
            AddAll(go, all);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (GameObject o in all)
            {
                foreach (Component c in o.components)
                {
                    if (c is MonoBehaviour behaviour && behaviour.awoken) Call(behaviour, "OnDestroy");
                    c.destroyed = true;
                }
                o.destroyed = true;
            }
            objects.RemoveAll(o => o.destroyed);
        }

        static void AddAll(GameObject go, List<GameObject> list)
        {
            foreach (Transform child in go.transform.children)
            {
                list.Add(child.gameObject);
                AddAll(child.gameObject, list);
            }
        }

        // ---- messages ----

        internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                if (Find(behaviour.GetType(), methodName) != null)
                {
                    received = true;
                    Call(behaviour, methodName, value);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[key] = method;
            }
            return method;
        }

        /// <summary>Calls a message method, private or public, with or without its one argument.</summary>
        static object Call(MonoBehaviour behaviour, string name, object value = null)
        {
            MethodInfo method = Find(behaviour.GetType(), name);
            if (method == null) return null;
            try
            {
                return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                coroutine.done = true;
                return coroutine;
            }
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                return;
            }
            coroutine.frame = Time.frameCount;
            coroutine.wait = coroutine.routine.Current;
            if (coroutine.wait is WaitForSeconds wait) coroutine.until = Time.scaledTime + wait.seconds;
            else if (coroutine.wait is IEnumerator nested) coroutine.wait = StartCoroutine(coroutine.owner, nested);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.wait is Coroutine inner ? inner.done : c.frame < Time.frameCount && (!(c.wait is WaitForSeconds) || Time.scaledTime >= c.until)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (!loading && copy.activeInHierarchy) ActiveChanged(copy, false, null);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.active = source.active;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            go.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(go.transform);
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(component);
                map[c] = component;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>
        /// Copies what Unity would serialize: the engine components' own state, and the public or
        /// [SerializeField] fields of scripts, pointing references inside the copied hierarchy at the copies.
        /// </summary>
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            bool engineType = source.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = engineType || t == typeof(Behaviour) ||
                        (field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && Serializable(field.FieldType);
                    if (serialized && !field.IsInitOnly) field.SetValue(copy, CopyValue(field.GetValue(source), map));
                }
            }
        }

        static bool Serializable(Type type)
        {
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType) return type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0]);
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj) return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            if (value is Events.UnityEvent unityEvent) return unityEvent.Copy(target => map.TryGetValue(target, out Object mapped) ? mapped : target);
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value == null || value is string || value.GetType().IsValueType) return value;
            // A nested object is rebuilt as its runtime type with every field copied, private and
            // [NonSerialized] ones included; Unity copies it as the field's declared type and only
            // the fields it serializes.
            object plain = Activator.CreateInstance(value.GetType());
            foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                field.SetValue(plain, CopyValue(field.GetValue(value), map));
            return plain;
        }

        // ---- physics ----

        static void Physics(float dt)
        {
            var components = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            foreach (Rigidbody body in components.OfType<Rigidbody>()) body.Step(dt);
            foreach (Rigidbody2D body in components.OfType<Rigidbody2D>()) body.Step(dt);
            var colliders = components.OfType<Collider>().Where(c => c.enabled).ToList();
            var colliders2D = components.OfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Component, Component)>();
            // Only trigger overlaps are found, from axis-aligned boxes that ignore rotation, and a
            // collider that is not a box counts as a single point; no OnCollision message is ever
            // sent, while Unity tests oriented shapes and also reports contacts between solid
            // colliders.
            Overlaps(colliders, c => c.attachedRigidbody, c => c.isTrigger, (a, b) => Overlap(a.Bounds(), b.Bounds(), 3), now);
            Overlaps(colliders2D, c => c.attachedRigidbody, c => c.isTrigger, (a, b) => Overlap(a.Bounds(), b.Bounds(), 2), now);
            foreach ((Component, Component) pair in now)
                Trigger(pair, overlaps.Contains(pair) ? "Stay" : "Enter");
            foreach ((Component, Component) pair in overlaps.Where(p => !now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed).ToList())
                Trigger(pair, "Exit");
            overlaps = now;
        }

        static void Overlaps<T>(List<T> colliders, Func<T, Component> body, Func<T, bool> isTrigger, Func<T, T, bool> overlap, HashSet<(Component, Component)> pairs) where T : Component
        {
            Component[] bodies = colliders.Select(body).ToArray();
            for (int i = 0; i < colliders.Count; i++)
            {
                if (bodies[i] == null) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    if (i == j || bodies[j] == bodies[i] || (bodies[j] != null && j < i)) continue;
                    if ((isTrigger(colliders[i]) || isTrigger(colliders[j])) && overlap(colliders[i], colliders[j]))
                        pairs.Add((colliders[i], colliders[j]));
                }
            }
        }

        static bool Overlap((Vector3 center, Vector3 extents) a, (Vector3 center, Vector3 extents) b, int axes)
        {
            return Mathf.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x &&
                   Mathf.Abs(a.center.y - b.center.y) < a.extents.y + b.extents.y &&
                   (axes == 2 || Mathf.Abs(a.center.z - b.center.z) < a.extents.z + b.extents.z);
        }

        static void Trigger((Component a, Component b) pair, string phase)
        {
            string suffix = pair.a is Collider2D ? "2D" : "";
            Receive(pair.a, "OnTrigger" + phase + suffix, pair.b);
            Receive(pair.b, "OnTrigger" + phase + suffix, pair.a);
        }

        static void Receive(Component collider, string message, Component other)
        {
            Component body = collider is Collider c ? c.attachedRigidbody : ((Collider2D)collider).attachedRigidbody;
            foreach (GameObject go in new[] { collider.gameObject, body == null ? null : body.gameObject }.Distinct())
                if (go != null && go.activeInHierarchy)
                    foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray()) Call(behaviour, message, other);
        }
    }
}
