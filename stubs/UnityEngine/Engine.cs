// Stands in for the Unity player's engine: the frame loop (Start, Update, coroutines, Invoke, LateUpdate, end-of-frame
// destruction, scene loading), the inspector's part (serialized fields filled when a component is added), Instantiate's
// copy of an object tree, prefabs and ScriptableObject assets. The host program gives it the scene and prefab tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- what the host gives ----
        /// <summary>Scene name → the component types of its root objects, created in this order.</summary>
        public static Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>();
        /// <summary>Prefab names whose class is named otherwise.</summary>
        public static Dictionary<string, string> prefabClassNames = new Dictionary<string, string>();
        /// <summary>Which component types start inactive when the inspector's part creates them as a field's child.</summary>
        public static Func<Type, bool> startsInactive = t => false;
        /// <summary>How many elements the scene gives a list or array field ("Class.field"); one (the template) where not named.</summary>
        public static Dictionary<string, int> fieldLengths = new Dictionary<string, int>();
        /// <summary>Field values that a prefab's or a scene root's own component holds, by its name and field name.</summary>
        public static Dictionary<string, Dictionary<string, object>> prefabFields = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>Children, by component type, that each element of a list or array field ("Class.field") holds in the scene; an empty field of the element's own of that type refers to its child.</summary>
        public static Dictionary<string, Type[]> fieldChildren = new Dictionary<string, Type[]>();
        /// <summary>Objects that a scene's root holds beneath it ("Root/child/…", or "Root" for the root itself) and their components.</summary>
        public static Dictionary<string, Type[]> sceneObjects = new Dictionary<string, Type[]>();
        public const int fieldDepth = 3;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<Type, ScriptableObject> assets = new Dictionary<Type, ScriptableObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<MonoBehaviour> batch = new List<MonoBehaviour>();
        static int batchDepth;
        static string pendingScene;
        static AsyncOperation pendingOperation;
        public static string activeScene { get; private set; } = "";
        public static bool quitRequested { get; internal set; }
        public static readonly List<string> openedUrls = new List<string>();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at, repeat;
        }

        // ---- host API ----
        /// <summary>Forgets every object (they then equal null), coroutine and pending load, and rereads PlayerPrefs (a fresh start of the player).</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots) Forget(go);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            prefabs.Clear(); pendingScene = null; pendingOperation = null; quitRequested = false; openedUrls.Clear();
            Time.Reset();
            Input.Clear();
            PlayerPrefs.Reload();
        }

        static void Forget(GameObject go)
        {
            foreach (Transform child in go.transform.children) Forget(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        public static void LoadFirstScene(string name)
        {
            CreateScene(name);
        }

        /// <summary>Runs one frame of 1/30 s.</summary>
        public static void Frame()
        {
            Time.Advance();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && !mb.destroyed && !mb.started) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.live || mb.destroyed) continue;
                if (!mb.started) { mb.started = true; Call(mb, "Start"); }
                if (mb.live && !mb.destroyed) Call(mb, "Update");
            }
            RunInvokes();
            ResumeCoroutines(false);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && !mb.destroyed && mb.started) Call(mb, "LateUpdate");
            ResumeCoroutines(true);
            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            behaviours.RemoveAll(mb => mb.destroyed);
            if (pendingScene != null)
            {
                string name = pendingScene;
                AsyncOperation op = pendingOperation;
                pendingScene = null; pendingOperation = null;
                foreach (GameObject go in roots.ToArray())
                    if (!go.dontDestroyOnLoad) DestroyNow(go);
                CreateScene(name);
                if (op != null) op.done = true;
            }
            Input.Clear();
        }

        static void CreateScene(string name)
        {
            if (!scenes.TryGetValue(name, out Type[] types)) throw new ArgumentException("Scene '" + name + "' is not in the scene table");
            activeScene = name;
            Time.timeSinceLevelLoad = 0;
            BeginBatch();
            foreach (Type t in types)
            {
                GameObject root = new GameObject(t.Name);
                SetFields(t.Name, AddComponentTree(root, t, 0));
                foreach (KeyValuePair<string, Type[]> p in sceneObjects)
                {
                    if (p.Key != root.name && !p.Key.StartsWith(root.name + "/")) continue;
                    GameObject child = p.Key == root.name ? root : SceneChild(root.transform, p.Key.Substring(root.name.Length + 1));
                    foreach (Type c in p.Value) AddComponentTree(child, c, 1);
                }
            }
            EndBatch();
        }

        static GameObject SceneChild(Transform t, string path)
        {
            foreach (string part in path.Split('/'))
            {
                Transform next = t.children.Find(c => c.name == part) ?? new GameObject(part) { generated = true }.transform;
                next.SetParent(t, false);
                t = next;
            }
            return t.gameObject;
        }

        internal static void RequestScene(string name, AsyncOperation op)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not in the scene table");
            pendingScene = name;
            pendingOperation = op;
        }

        // ---- components and the inspector's part ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            BeginBatch();
            Component c = AddComponentTree(go, type, 0);
            EndBatch();
            return c;
        }

        static Component AddComponentTree(GameObject go, Type type, int depth)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.Find(t) == null) AddComponentTree(go, t, depth);
            if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                if (!go.isPrefab) behaviours.Add(mb);
                batch.Add(mb);
            }
            if (!IsStub(type)) Fill(c, depth);
            return c;
        }

        internal static bool IsStub(Type t) => t.Assembly == typeof(Engine).Assembly;

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && !IsStub(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    yield return f;
                }
        }

        static bool IsSceneObjectType(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

        static void Fill(object target, int depth)
        {
            Component owner = target as Component;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetCustomAttribute<HideInInspector>() != null) continue;
                Type ft = f.FieldType;
                object value = f.GetValue(target);
                if (value == null) value = NewFieldValue(owner, f, depth);
                else if (value is IList list && list.Count == 0)
                {
                    Type element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null;
                    if (element != null && IsSceneObjectType(element) && owner != null)
                        value = NewSceneObjects(owner, f, element, depth);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        static object NewFieldValue(Component owner, FieldInfo f, int depth)
        {
            Type ft = f.FieldType;
            string name = f.Name;
            if (ft == typeof(string)) return "";
            if (IsSceneObjectType(ft)) return owner == null ? null : NewSceneObject(owner, name, ft, depth);
            if (typeof(ScriptableObject).IsAssignableFrom(ft)) return LoadAsset(ft);
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract) return null;
                Object placeholder = (Object)Activator.CreateInstance(ft, true);
                placeholder.name = name;
                return placeholder;
            }
            if (ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                if (IsSceneObjectType(element) && owner != null) return NewSceneObjects(owner, f, element, depth);
                return ft.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(ft);
            }
            if (ft.IsClass && !ft.IsAbstract && ft != typeof(object) && (ft.Attributes & TypeAttributes.Serializable) != 0 && ft.GetConstructor(Type.EmptyTypes) != null
                && !typeof(Delegate).IsAssignableFrom(ft))
                return Activator.CreateInstance(ft);
            return null;
        }

        static object NewSceneObjects(Component owner, FieldInfo f, Type element, int depth)
        {
            string key = f.DeclaringType.Name + "." + f.Name;
            if (!fieldLengths.TryGetValue(key, out int count)) count = 1;
            fieldChildren.TryGetValue(key, out Type[] children);
            List<object> items = new List<object>();
            for (int i = 0; i < count; i++)
            {
                object item = NewSceneObject(owner, f.Name, element, depth);
                if (item == null) continue;
                items.Add(item);
                foreach (Type child in children ?? Type.EmptyTypes)
                {
                    object held = NewSceneObject(item is GameObject go ? go.transform : (Component)item, child.Name, child, depth);
                    if (item is Component) SerializedFields(element).FirstOrDefault(c => c.FieldType == child && c.GetValue(item) == null)?.SetValue(item, held);
                }
            }
            IList result = f.FieldType.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(f.FieldType);
            for (int i = 0; i < items.Count; i++)
                if (result is Array a) a.SetValue(items[i], i); else result.Add(items[i]);
            return result;
        }

        static object NewSceneObject(Component owner, string name, Type type, int depth)
        {
            if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
            bool game = type != typeof(GameObject) && !IsStub(type);
            if (game)
            {
                if (IsRuntimeLink(owner, type)) return null;
                foreach (GameObject root in roots)
                    if (root != owner.gameObject && !root.destroyed)
                    {
                        Component existing = root.Find(type);
                        if (existing != null) return existing;
                    }
                if (depth >= fieldDepth) return null;
            }
            GameObject child = new GameObject(name, owner.gameObject.isPrefab) { generated = true };
            if (!owner.gameObject.isPrefab) roots.Remove(child);
            child.transform.parentTransform = owner.transform;
            owner.transform.children.Add(child.transform);
            if (game && startsInactive(type)) child.active = false;
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return child.transform;
            return AddComponentTree(child, type, depth + 1);
        }

        /// <summary>On a prefab, or on a scene object of such a class (the monster pool's template), a field of a class that the code spawns from the
        /// prefabs in the table (Hero, Area…), or of a base of one (Unit), links to an object that the code sets at run time: it stays empty.</summary>
        static bool IsRuntimeLink(Component owner, Type type) => (owner.gameObject.isPrefab || Spawned(owner.GetType())) && Spawned(type);

        static (Dictionary<string, string> names, Type[] types) spawned;

        /// <summary>Whether the class is one spawned from the prefab table, or a base of one; the table's classes are looked up once per table.</summary>
        static bool Spawned(Type type)
        {
            if (spawned.names != prefabClassNames) spawned = (prefabClassNames, prefabClassNames.Values.Select(FindGameType).Where(t => t != null).ToArray());
            return spawned.types.Any(type.IsAssignableFrom);
        }

        internal static ScriptableObject LoadAsset(Type type)
        {
            if (assets.TryGetValue(type, out ScriptableObject so)) return so;
            string path = Path.Combine(AppContext.BaseDirectory, "Assets", type.Name + ".json");
            if (File.Exists(path))
                so = (ScriptableObject)JsonSerializer.Deserialize(File.ReadAllText(path), type, new JsonSerializerOptions { IncludeFields = true });
            else
                so = NewScriptableObject(type);
            so.name = type.Name;
            assets[type] = so;
            return so;
        }

        internal static ScriptableObject NewScriptableObject(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Fill(so, fieldDepth);
            return so;
        }

        // ---- activation and the life cycle ----
        static void BeginBatch() => batchDepth++;
        static void EndBatch()
        {
            if (--batchDepth > 0) return;
            List<MonoBehaviour> list = batch;
            batch = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in list) Activate(mb);
        }

        /// <summary>Awake when the object is first active, then OnEnable/OnDisable as it goes live or not.</summary>
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.go.isPrefab) return;
            bool active = mb.go.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed) return;
                active = mb.go.activeInHierarchy;
            }
            bool live = active && mb.enabled;
            if (live && !mb.live)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
            else if (!live && mb.live)
            {
                mb.live = false;
                if (!active) StopCoroutines(mb, co => true);
                Call(mb, "OnDisable");
            }
        }

        internal static void RefreshActive(GameObject go)
        {
            if (go.isPrefab) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Activate(mb);
            foreach (Transform child in go.transform.children.ToArray())
                RefreshActive(child.gameObject);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[(type, name)] = m;
            return m;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null) return;
            object result = Invoke(m, mb);
            if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
        }

        internal static object CallByName(MonoBehaviour mb, string name)
        {
            MethodInfo m = Method(mb.GetType(), name) ?? throw new MissingMethodException(mb.GetType().Name, name);
            return Invoke(m, mb);
        }

        static object Invoke(MethodInfo m, object target)
        {
            // A callback's exception is rethrown with its own stack and ends the frame here; Unity
            // logs it and goes on with the other scripts.
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        // ---- destruction ----
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            destroyQueue.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                roots.Remove(go);
                go.destroyed = true;
                go.transform.destroyed = true;
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
                invokes.RemoveAll(i => i.owner == (object)mb);
                if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            if (!(c is Transform)) c.destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Transform parent, bool worldStays)
        {
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                foreach (FieldInfo f in AllFields(so.GetType())) f.SetValue(copy, f.GetValue(so));
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            BeginBatch();
            GameObject clone = CloneTree(source, map);
            // Only a copy of a GameObject gets the "(Clone)" suffix here; Unity also adds it when
            // the original is a component.
            if (original is GameObject) clone.name = source.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, worldStays);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields((Component)pair.Value, c, map);
            EndBatch();
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, false);
            clone.active = source.active;
            clone.tag = source.tag;
            clone.generated = source.generated;
            map[source] = clone;
            Transform st = source.transform, ct = clone.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition; ct.localScale = st.localScale; ct.localRotation = st.localRotation;
            if (st is RectTransform srt && ct is RectTransform crt)
            {
                crt.sizeDelta = srt.sizeDelta; crt.anchorMin = srt.anchorMin; crt.anchorMax = srt.anchorMax;
                crt.pivot = srt.pivot; crt.offsetMin = srt.offsetMin; crt.offsetMax = srt.offsetMax;
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = clone;
                clone.components.Add(copy);
                if (copy is MonoBehaviour mb) { behaviours.Add(mb); batch.Add(mb); }
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                roots.Remove(cc);
                cc.transform.parentTransform = ct;
                ct.children.Add(cc.transform);
            }
            return clone;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && t != typeof(Component) && t != typeof(MonoBehaviour)) yield return f;
        }

        static void CopyFields(Component copy, Component source, Dictionary<Object, Object> map)
        {
            IEnumerable<FieldInfo> fields = IsStub(source.GetType()) ? AllFields(source.GetType()) : SerializedFields(source.GetType());
            foreach (FieldInfo f in fields)
                f.SetValue(copy, CopyValue(f.GetValue(source), map));
            if (copy is Behaviour b && source is Behaviour sb) b.enabled = sb.enabled;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            Type type = value?.GetType();
            if (type != null && type.IsClass && type != typeof(string) && (type.Attributes & TypeAttributes.Serializable) != 0 && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(type, true);
                for (Type t = type; t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }

        // ---- prefabs ----
        internal static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string className = prefabClassNames.TryGetValue(name, out string other) ? other : name;
            prefab = new GameObject(name, true) { generated = true };
            Type type = FindGameType(className);
            if (type != null) SetFields(name, AddComponentTree(prefab, type, 0));
            prefabs[path] = prefab;
            return prefab;
        }

        static void SetFields(string name, Component c)
        {
            if (prefabFields.TryGetValue(name, out Dictionary<string, object> values))
                foreach (KeyValuePair<string, object> v in values) c.GetType().GetField(v.Key).SetValue(c, v.Value);
        }

        static Type FindGameType(string name)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm == typeof(Engine).Assembly || asm.IsDynamic) continue;
                Type t = asm.GetType(name, false);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (root.destroyed) continue;
                if (type == typeof(GameObject)) { if (includeInactive || root.activeInHierarchy) yield return root; continue; }
                foreach (Component c in root.GetComponentsInChildren<Component>(includeInactive))
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner && match(co)) co.done = true;
        }

        static void Step(Coroutine co)
        {
            co.wait = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                more = top.MoveNext();
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (current is WaitForSeconds wfs) co.resumeAt = Time.time + wfs.seconds;
                co.wait = current;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= co.resumeAt;
                case Coroutine other: return !endOfFrame && other.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.time < inv.at) continue;
                if (inv.repeat < 0) invokes.Remove(inv); else inv.at += Mathf.Max(inv.repeat, 1f / 30);
                CallByName(inv.owner, inv.method);
            }
        }
    }
}
