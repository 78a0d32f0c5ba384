// Stand-in for the Unity player itself (UnityEngine): the host API that builds scenes and prefabs and runs frames, for running the scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of game time per frame.</summary>
        public static float FrameTime = 0.02f;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
        }

        internal static double now;
        internal static int buildingAsset;  // > 0 while a prefab builder runs: new objects are assets
        static int building;                // > 0 while a scene builder or Instantiate runs: Awake/OnEnable wait
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static string activeScene = "";
        static List<KeyValuePair<Object, double>> toDestroy = new List<KeyValuePair<Object, double>>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static List<AsyncOperation> sceneOps = new List<AsyncOperation>();
        static string pendingScene;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // ---- host API ----

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[path] = build;
            prefabs.Remove(path);
        }

        /// <summary>Destroys the current scene's objects (not DontDestroyOnLoad ones) and runs the scene's builder.</summary>
        public static void LoadScene(string name)
        {
            string key = SceneKey(name);
            if (key == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject g in roots.ToArray())
                if (!g.dontDestroy) DestroyNow(g);
            activeScene = LastSegment(key);
            building++;
            try { scenes[key](); }
            finally { building--; }
            foreach (GameObject g in roots.ToArray()) Refresh(g, true);
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime;
            now += FrameTime;
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
            UpdateSceneOps();
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in AllObjects(false))
                foreach (Component c in g.components)
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.live || mb.destroyed || mb.started) continue;
                mb.started = true;
                IEnumerator routine = Call(mb, "Start") as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine);
            }
            foreach (MonoBehaviour mb in list)
                if (mb.live && mb.started && !mb.destroyed) Call(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in list)
                if (mb.live && mb.started && !mb.destroyed) Call(mb, "LateUpdate");
            RunCoroutines(true);
            foreach (KeyValuePair<Object, double> d in toDestroy.ToArray())
            {
                if (now + 1e-6 < d.Value) continue;
                toDestroy.Remove(d);
                DestroyNow(d.Key);
            }
            Input.NextFrame();
        }

        /// <summary>Runs frames until that much game time has passed.</summary>
        public static void Wait(float seconds)
        {
            double end = now + seconds;
            while (now + 1e-6 < end) Frame();
        }

        /// <summary>"root/child/grandchild" among scene and DontDestroyOnLoad roots, inactive included.</summary>
        public static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject g in roots)
            {
                if (g.name != first) continue;
                if (slash < 0) return g;
                Transform t = g.transform.Find(path.Substring(slash + 1));
                if ((object)t != null) return t.go;
            }
            return null;
        }

        /// <summary>The hierarchy, indented, with each object's components.</summary>
        public static string Dump()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject g in roots) Dump(sb, g, 0);
            return sb.ToString();
        }

        static void Dump(StringBuilder sb, GameObject g, int depth)
        {
            List<string> names = new List<string>();
            foreach (Component c in g.components)
            {
                if (c.GetType() == typeof(Transform)) continue;
                Behaviour b = c as Behaviour;
                names.Add(c.GetType().Name + ((object)b != null && !b.enabled ? " (disabled)" : ""));
            }
            sb.Append(new string(' ', depth * 2)).Append(g.name);
            sb.Append(" [").Append(string.Join(", ", names)).Append(']');
            if (!g.activeSelf) sb.Append(" (inactive)");
            if (g.dontDestroy) sb.Append(" (DontDestroyOnLoad)");
            sb.Append('\n');
            foreach (Transform t in g.transform.children) Dump(sb, t.go, depth + 1);
        }

        /// <summary>Destroys every live object as quitting does (OnDisable, OnDestroy), then drops every scene, prefab, coroutine and the clock.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToArray()) DestroyNow(g);
            foreach (GameObject g in AllObjects(true)) MarkDestroyed(g);
            foreach (GameObject g in prefabs.Values)
                if ((object)g != null) MarkDestroyed(g);
            roots.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            scenes.Clear();
            prefabBuilders.Clear();
            prefabs.Clear();
            assets.Clear();
            sceneOps.Clear();
            pendingScene = null;
            activeScene = "";
            now = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0;
            building = 0;
            buildingAsset = 0;
            Random.Reset();
        }

        static void MarkDestroyed(GameObject g)
        {
            foreach (Transform t in g.transform.children) MarkDestroyed(t.go);
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
        }

        // ---- scenes ----

        static string SceneKey(string name)
        {
            if (scenes.ContainsKey(name)) return name;
            foreach (string k in scenes.Keys)
                if (string.Equals(LastSegment(k), LastSegment(name), StringComparison.OrdinalIgnoreCase)) return k;
            return null;
        }

        internal static string LastSegment(string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        internal static void RequestScene(string name)
        {
            if (SceneKey(name) == null) LoadScene(name); // logs the error
            else pendingScene = name;
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            if (SceneKey(name) == null)
            {
                LoadScene(name);
                return null;
            }
            AsyncOperation op = new AsyncOperation { scene = name };
            sceneOps.Add(op);
            return op;
        }

        // Progress climbs to 0.9 over three frames and waits there for allowSceneActivation.
        static void UpdateSceneOps()
        {
            foreach (AsyncOperation op in sceneOps.ToArray())
            {
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    sceneOps.Remove(op);
                    LoadScene(op.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        // ---- prefabs and asset files ----

        internal static GameObject Prefab(string path)
        {
            GameObject g;
            if (prefabs.TryGetValue(path, out g)) return g;
            Func<GameObject> build;
            if (!prefabBuilders.TryGetValue(path, out build)) return null;
            buildingAsset++;
            try { g = build(); }
            finally { buildingAsset--; }
            prefabs[path] = g;
            return g;
        }

        /// <summary>For asset bundles: the name as registered, its last segment, or a registered path ending in it.</summary>
        internal static GameObject PrefabByName(string name)
        {
            GameObject g = Prefab(name) ?? Prefab(LastSegment(name));
            if ((object)g != null) return g;
            foreach (string k in new List<string>(prefabBuilders.Keys))
                if (string.Equals(LastSegment(k), LastSegment(name), StringComparison.OrdinalIgnoreCase)) return Prefab(k);
            return null;
        }

        /// <summary>The file for an asset path under root: with its extension, or any extension.</summary>
        internal static string FindFile(string root, string path, bool anyFolder)
        {
            string full = Path.Combine(root, path);
            if (File.Exists(full)) return full;
            string dir = anyFolder ? root : Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir, "*", anyFolder ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            Array.Sort(files, StringComparer.Ordinal);
            string want = LastSegment(path);
            foreach (string f in files)
                if (string.Equals(Path.GetFileNameWithoutExtension(f), want, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(f), want, StringComparison.OrdinalIgnoreCase)) return f;
            return null;
        }

        /// <summary>A TextAsset from the file, or for art types a blank object (given the file's bytes through LoadImage if it has one).</summary>
        internal static Object LoadAsset(string file, Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                if (file == null) return null;
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            if (type.IsAbstract || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)
                || type.GetConstructor(Type.EmptyTypes) == null) return null;
            Object o = (Object)Activator.CreateInstance(type);
            o.name = name;
            MethodInfo load = type.GetMethod("LoadImage", new Type[] { typeof(byte[]) });
            if (file != null && load != null) load.Invoke(o, new object[] { File.ReadAllBytes(file) });
            return o;
        }

        // ---- objects ----

        internal static List<GameObject> AllObjects(bool includeInactive)
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject g in roots.ToArray()) Collect(g, includeInactive, all);
            return all;
        }

        static void Collect(GameObject g, bool includeInactive, List<GameObject> all)
        {
            if (!includeInactive && !g.activeSelf) return;
            all.Add(g);
            foreach (Transform t in g.transform.children) Collect(t.go, includeInactive, all);
        }

        internal static List<Object> FindObjects(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject g in AllObjects(false))
            {
                if (type.IsInstanceOfType(g)) found.Add(g);
                foreach (Component c in g.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        internal static GameObject FindActive(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject g in AllObjects(false))
            {
                if (g.name != first) continue;
                if (slash < 0) return g;
                Transform t = g.transform.Find(path.Substring(slash + 1));
                if ((object)t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        /// <summary>Brings Awake/OnEnable/OnDisable of the object's scripts (and its children's) in line with its state.</summary>
        internal static void Refresh(GameObject g, bool subtree)
        {
            if (building > 0 || g.isAsset || g.destroyed) return;
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.destroyed) continue;
                if (g.activeInHierarchy && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                bool live = g.activeInHierarchy && mb.enabled && mb.awoken && !mb.destroyed;
                if (live && !mb.live)
                {
                    mb.live = true;
                    Call(mb, "OnEnable");
                }
                else if (!live && mb.live)
                {
                    mb.live = false;
                    Call(mb, "OnDisable");
                }
                if (!g.activeInHierarchy) StopCoroutines(mb);
            }
            if (subtree)
                foreach (Transform t in g.transform.children.ToArray()) Refresh(t.go, true);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            toDestroy.Add(new KeyValuePair<Object, double>(obj, now + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject g = obj as GameObject;
            if ((object)g != null)
            {
                List<GameObject> all = new List<GameObject>();
                Collect(g, true, all);
                foreach (GameObject x in all)
                    foreach (Component c in x.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if ((object)mb != null && mb.live)
                        {
                            mb.live = false;
                            Call(mb, "OnDisable");
                        }
                    }
                foreach (GameObject x in all)
                    foreach (Component c in x.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if ((object)mb != null && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                    }
                Transform t = g.transform;
                if ((object)t.parentT != null) t.parentT.children.Remove(t);
                else roots.Remove(g);
                t.parentT = null;
                MarkDestroyed(g);
                return;
            }
            Component comp = obj as Component;
            if ((object)comp != null && (object)comp.go != null)
            {
                // Destroying a Transform is skipped silently here; Unity also leaves it in place
                // but logs an error.
                if (comp is Transform) return;
                MonoBehaviour mb = comp as MonoBehaviour;
                if ((object)mb != null && mb.live)
                {
                    mb.live = false;
                    Call(mb, "OnDisable");
                }
                if ((object)mb != null && mb.awoken) Call(mb, "OnDestroy");
                comp.go.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component ? ((Component)original).go : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            building++;
            try
            {
                root = CopyTree(source, map);
                Dictionary<object, object> seen = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                foreach (Object o in map.Values)
                    if (o is Component && !(o is Transform)) RemapFields(o, map, seen);
                root.name = source.name + "(Clone)";
                if ((object)parent == null || worldPositionStays)
                {
                    root.transform.localPosition = source.transform.position;
                    root.transform.localRotation = source.transform.rotation;
                }
                if ((object)parent != null) root.transform.SetParent(parent, worldPositionStays);
            }
            finally { building--; }
            Refresh(root, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name);
            g.SetActiveFlag(source.activeSelf);
            g.tag = source.tag;
            g.components[0] = source.transform.CloneLocal(g);
            map[source] = g;
            map[source.transform] = g.transform;
            for (int i = 1; i < source.components.Count; i++)
            {
                Component c = (Component)source.components[i].ShallowCopy();
                c.go = g;
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null) mb.awoken = mb.started = mb.live = false;
                g.components.Add(c);
                map[source.components[i]] = c;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.go, map).transform.SetParent(g.transform, false);
            return g;
        }

        // Fields of a copy: references into the copied hierarchy go to the copies; lists are copied
        // (as Unity's serialisation does); anything else stays shared.
        static void RemapFields(object obj, Dictionary<Object, Object> map, Dictionary<object, object> seen)
        {
            for (Type t = obj.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)) continue;
                    object v = f.GetValue(obj);
                    object nv = CopyValue(v, map, seen);
                    if (!ReferenceEquals(v, nv)) f.SetValue(obj, nv);
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, Dictionary<object, object> seen)
        {
            if (v == null) return null;
            Object uo = v as Object;
            if ((object)uo != null)
            {
                Object m;
                return map.TryGetValue(uo, out m) ? m : v;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            object copy;
            if (seen.TryGetValue(v, out copy)) return copy;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                seen[v] = l;
                foreach (object e in (IList)v) l.Add(CopyValue(e, map, seen));
                return l;
            }
            // Arrays land here, and an array type whose name does not start with "System." gets a
            // shallow Clone, so a GameObject[] in the copy still points at the original's objects.
            // Unity instead points such references at the clones. An int[] stays shared with the
            // original, and so does a plain serializable class, whereas Unity gives the clone its
            // own copies.
            if (v is ICloneable && !t.FullName.StartsWith("System."))
            {
                copy = ((ICloneable)v).Clone();
                seen[v] = copy;
                return copy;
            }
            return v;
        }

        // ---- scripts: messages, coroutines, Invoke ----

        /// <summary>Calls the script's own method of that name (any access) with no arguments; exceptions are logged.</summary>
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[key] = m;
            return m;
        }

        internal static void LogException(Exception e)
        {
            Console.WriteLine("ERROR: " + e);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || now + 1e-6 < i.at) continue;
                invokes.Remove(i);
                if (i.owner.destroyed) continue;
                if (FindMethod(i.owner.GetType(), i.method) == null)
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.owner, i.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner) c.done = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && Ready(c, endOfFrame)) Step(c);
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.owner.destroyed)
            {
                c.done = true;
                return false;
            }
            if (c.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || c.frame >= Time.frameCount) return false;
            if (c.wait is WaitForSeconds) return now + 1e-6 >= c.until;
            if (c.wait is AsyncOperation) return ((AsyncOperation)c.wait).isDone;
            return true;
        }

        // Runs the coroutine to its next yield; a yielded enumerator (also a CustomYieldInstruction) is run inside it.
        static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            while (true)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    c.stack.Push((IEnumerator)y);
                    continue;
                }
                c.wait = y;
                if (y is WaitForSeconds) c.until = now + ((WaitForSeconds)y).seconds;
                return;
            }
        }
    }
}
