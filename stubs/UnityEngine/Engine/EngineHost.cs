// Stands in for the Unity engine: the engine's own loop. The start (Player) and the tests drive frames
// through Step and register the scene builder and the prefab table that stand for the unwritten art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Builds the named scene; called by Application.LoadLevel/LoadLevelAsync.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Extra script type names a placeholder prefab carries, keyed by the prefab's last path part;
        /// an entry may also name an engine component (e.g. "SphereCollider"), the prefab's tag ("tag=Ball"), or
        /// scripts on one of its children ("child: Script, ..."); keyed "Type.field", the scripts (or engine
        /// components) a blank field object of that script carries. Entries may also set a script's value
        /// ("Script.field=value", "a|b" for a list of strings) or hold the object hidden ("active=false").</summary>
        public static Dictionary<string, string[]> PrefabScripts = new Dictionary<string, string[]>();

        /// <summary>Resources folders ("Prefab/Teach/") whose prefabs exist only as PrefabScripts lists them:
        /// Resources.Load gives null for the others.</summary>
        public static HashSet<string> ListedOnly = new HashSet<string>();

        /// <summary>Folder that Resources.Load reads.</summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static Action pendingScene;
        static float s_FixedTime;

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time, rate;
        }

        /// <summary>One frame: Start of new scripts, FixedUpdate, Update, coroutines, invokes, LateUpdate,
        /// trigger overlaps, the Destroy calls that fell due; first the scene an earlier frame asked LoadLevelAsync for.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.frameCount++;

            // As in Unity, a scene LoadLevelAsync asked for is not in place before a later frame.
            Action scene = pendingScene;
            pendingScene = null;
            if (scene != null) scene();
            RunStarts();
            float frameDelta = Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && s_FixedTime + Time.fixedDeltaTime <= Time.time)
            {
                s_FixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast(m => m.FixedUpdate);
            }
            Time.deltaTime = frameDelta;
            RunStarts();
            Broadcast(m => m.Update);
            RunCoroutines();
            RunInvokes();
            RunStarts();
            Broadcast(m => m.LateUpdate);
            Physics.CheckTriggers();
            RunDestroys();
        }

        /// <summary>For tests: destroys every object, resets Time and clears PlayerPrefs, invokes and coroutines.</summary>
        public static void Reset()
        {
            DestroyRoots(go => true);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            s_ToStart.Clear();
            pendingDestroy.Clear();
            loaded.Clear();
            pendingScene = null;
            Physics.s_Contacts.Clear();
            LocationService.ClearPosition();
            Application.ResetLevel();
            PlayerPrefs.s_Values.Clear();
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Input.Reset();
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            s_FixedTime = 0f;
        }

        /// <summary>The MonoBehaviour subclass of that name in the loaded assemblies, or null.</summary>
        public static Type FindScriptType(string name)
        {
            Type found;
            if (s_ScriptTypes.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract)
                        found = t;
                if (found != null) break;
            }
            s_ScriptTypes[name] = found;
            return found;
        }

        static Dictionary<string, Type> s_ScriptTypes = new Dictionary<string, Type>();

        // ---- lifecycle ----

        static bool IsLive(GameObject go)
        {
            return !go.m_IsAsset && !go.m_Destroyed;
        }

        /// <summary>Calls Awake, OnEnable and OnDisable on the scripts of go and its children as their
        /// active and enabled states now ask.</summary>
        internal static void Refresh(GameObject go)
        {
            if (!IsLive(go)) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
            foreach (Transform child in go.transform.m_Children.ToArray())
                Refresh(child.gameObject);
        }

        /// <summary>The same for one script; a script still in its Awake gets its OnEnable after Awake returns.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (mb.m_Destroyed || mb.m_InAwake || !IsLive(go)) return;
            if (go.activeInHierarchy && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                mb.m_InAwake = true;
                Call(mb, "Awake", null);
                mb.m_InAwake = false;
                if (mb.m_Destroyed || go.m_Destroyed) return;
            }
            bool on = go.activeInHierarchy && mb.enabled;
            if (on != mb.m_On)
            {
                mb.m_On = on;
                if (on && !mb.m_Started) s_ToStart.Add(mb);
                Call(mb, on ? "OnEnable" : "OnDisable", null);
                if (!go.activeInHierarchy) StopCoroutines(mb, x => true);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        /// <summary>Scripts switched on that have not started yet.</summary>
        static List<MonoBehaviour> s_ToStart = new List<MonoBehaviour>();

        static void RunStarts()
        {
            while (s_ToStart.Count > 0)
            {
                MonoBehaviour[] batch = s_ToStart.ToArray();
                s_ToStart.Clear();
                foreach (MonoBehaviour mb in batch)
                    if (mb.m_On && !mb.m_Started && !mb.m_Destroyed)
                    {
                        mb.m_Started = true;
                        IEnumerator routine = Call(mb, "Start", null) as IEnumerator;
                        if (routine != null) mb.StartCoroutine(routine);
                    }
            }
        }

        /// <summary>The frame messages a script class has, found once a class.</summary>
        internal sealed class FrameMessages
        {
            public MethodInfo FixedUpdate, Update, LateUpdate;
        }

        static Dictionary<Type, FrameMessages> s_FrameMessages = new Dictionary<Type, FrameMessages>();

        static void Broadcast(Func<FrameMessages, MethodInfo> message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.m_On || !mb.m_Started || mb.m_Destroyed) continue;
                if (mb.m_Messages == null && !s_FrameMessages.TryGetValue(mb.GetType(), out mb.m_Messages))
                {
                    Type t = mb.GetType();
                    mb.m_Messages = new FrameMessages();
                    mb.m_Messages.FixedUpdate = WithoutArgument(t, "FixedUpdate");
                    mb.m_Messages.Update = WithoutArgument(t, "Update");
                    mb.m_Messages.LateUpdate = WithoutArgument(t, "LateUpdate");
                    s_FrameMessages[t] = mb.m_Messages;
                }
                MethodInfo m = message(mb.m_Messages);
                if (m != null) Invoke(mb, m, null);
            }
        }

        static MethodInfo WithoutArgument(Type type, string name)
        {
            foreach (MethodInfo m in Methods(type, name))
                if (m.GetParameters().Length == 0) return m;
            return null;
        }

        // ---- messages by name ----

        static Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo[] found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
            found = list.ToArray();
            s_Methods[key] = found;
            return found;
        }

        internal static bool Has(MonoBehaviour mb, string name)
        {
            return Methods(mb.GetType(), name).Length > 0;
        }

        /// <summary>Calls the method of that name (any visibility) as Unity sends a message; an exception
        /// thrown by it is logged, as Unity does, and the frame goes on.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo[] ms = Methods(mb.GetType(), name);
            if (ms.Length == 0) return null;
            MethodInfo pick = ms[0];
            foreach (MethodInfo m in ms)
                if (m.GetParameters().Length == (arg == null ? 0 : 1)) { pick = m; break; }
            return Invoke(mb, pick, pick.GetParameters().Length == 0 ? null : new object[] { arg });
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.m_GameObject.activeInHierarchy || owner.m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            c.m_Stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
                if (c.m_Owner == (object)owner && match(c)) c.m_Done = true;
        }

        static void Advance(Coroutine c)
        {
            while (c.m_Stack.Count > 0)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_Done = true;
                    return;
                }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    c.m_Stack.Push((IEnumerator)y);
                    continue;
                }
                c.m_Wait = y;
                c.m_Frame = Time.frameCount;
                if (y is WaitForSeconds) c.m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
                return;
            }
            c.m_Done = true;
        }

        static bool Ready(Coroutine c)
        {
            if (c.m_Wait is AsyncOperation) return ((AsyncOperation)c.m_Wait).isDone;
            if (c.m_Wait is Coroutine) return ((Coroutine)c.m_Wait).m_Done;
            if (Time.frameCount <= c.m_Frame) return false;
            if (c.m_Wait is WaitForSeconds) return Time.time >= c.m_WaitUntil;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.m_Owner.m_Destroyed) c.m_Done = true;
                if (!c.m_Done && Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            Invocation i = new Invocation();
            i.owner = owner;
            i.method = method;
            i.time = Time.time + time;
            i.rate = rate;
            invokes.Add(i);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.m_Destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.time || !invokes.Contains(i)) continue;
                if (i.rate > 0f) i.time += i.rate;
                else invokes.Remove(i);
                Call(i.owner, i.method, null);
            }
        }

        // ---- destroy ----

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> p in pendingDestroy.ToArray())
                if (p.Value <= Time.time)
                {
                    pendingDestroy.Remove(p);
                    DestroyNow(p.Key);
                }
        }

        static bool s_Bulk;

        /// <summary>Destroys the root objects that match, and their children, at once: the lists are
        /// swept once at the end rather than an object at a time, as a scene of many objects needs.</summary>
        internal static void DestroyRoots(Predicate<GameObject> match)
        {
            s_Bulk = true;
            foreach (GameObject go in objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && match(go)) DestroyNow(go);
            s_Bulk = false;
            objects.RemoveAll(go => go.m_Destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                    DestroyNow(child.gameObject);
                for (int i = go.m_Components.Count - 1; i >= 1; i--)
                    DestroyComponent(go.m_Components[i]);
                Transform p = go.transform.parent;
                if (p != null && !s_Bulk) p.m_Children.Remove(go.transform);
                go.transform.m_Destroyed = true;
                go.m_Destroyed = true;
                if (!s_Bulk) objects.Remove(go);
                return;
            }
            if (o is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
                return;
            }
            if (o is Component)
            {
                DestroyComponent((Component)o);
                return;
            }
            o.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.m_Destroyed)
            {
                if (mb.m_On)
                {
                    mb.m_On = false;
                    Call(mb, "OnDisable", null);
                }
                if (mb.m_Awoken) Call(mb, "OnDestroy", null);
            }
            c.m_Destroyed = true;
            c.m_GameObject.m_Components.Remove(c);
        }

        // ---- finding ----

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        /// <summary>GameObject.Find: an active object by name, or by a path from a root object ("a/b").</summary>
        internal static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy || go.name != parts[0]) continue;
                if (rooted && go.transform.parent != null) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // ---- instantiate ----

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Clone(original);
            GameObject go = copy as GameObject ?? ((Component)copy).gameObject;
            go.transform.position = position;
            go.transform.rotation = rotation;
            return copy;
        }

        /// <summary>Copies a GameObject (or a component's whole GameObject) with its children as Unity does: a root
        /// object where the original stands, serialized fields copied, references inside the tree pointing at the copies.</summary>
        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (src == null && original is Component) src = ((Component)original).gameObject;
            if (src == null) return original.ShallowCopy();

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            root.transform.localScale = src.transform.lossyScale;
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component && !(p.Key is Transform))
                    CopyFields((Component)p.Key, (Component)p.Value, map);
            MakeLive(root);
            Refresh(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, true);
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_Components)
                if (!(c is Transform)) map[c] = go.AddRaw(c.GetType());
            foreach (Transform child in src.transform.m_Children)
                CopyTree(child.gameObject, map).transform.AttachRaw(go.transform);
            return go;
        }

        internal static void MakeLive(GameObject go)
        {
            go.m_IsAsset = false;
            objects.Add(go);
            foreach (Transform child in go.transform.m_Children)
                MakeLive(child.gameObject);
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
            bool script = src is MonoBehaviour;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!script || IsSerialized(f))
                        f.SetValue(dst, MapValue(f.GetValue(src), map));
        }

        /// <summary>A field Unity keeps in a scene or prefab: public or [SerializeField], of a type it saves.</summary>
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return SavedType(f.FieldType);
        }

        static bool SavedType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return SavedType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SavedType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object)) return false;
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) a.SetValue(MapValue(array.GetValue(i), map), i);
                return a;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) list.Add(MapValue(item, map));
                return list;
            }
            return value;
        }

        // ---- placeholders for the unwritten art ----

        /// <summary>Depth to which blank objects are made for the fields of blank objects' own scripts.</summary>
        const int FillDepth = 3;

        /// <summary>A placeholder prefab: a blank object named after the path's last part, carrying the script
        /// of that name (and those PrefabScripts adds), its reference fields filled with blank children.</summary>
        internal static GameObject Placeholder(string name)
        {
            GameObject go = new GameObject(name, true);
            List<string> scripts = new List<string>();
            scripts.Add(name);
            string[] extra;
            if (PrefabScripts.TryGetValue(name, out extra)) scripts.AddRange(extra);
            foreach (string s in scripts)
                if (!s.Contains(":")) Put(go, s);
            Fill(go, 0);
            // "child: Script, ...": scripts on one of the prefab's (blank) children.
            foreach (string s in scripts)
            {
                int colon = s.IndexOf(':');
                Transform child = colon < 0 ? null : go.transform.Find(s.Substring(0, colon).Trim());
                if (child == null) continue;
                foreach (string n in s.Substring(colon + 1).Split(','))
                    Put(child.gameObject, n.Trim());
                Fill(child.gameObject, 1);
            }
            return go;
        }

        /// <summary>One entry of PrefabScripts on go: its tag, its active flag, a script's value, or a script
        /// (or engine component) it carries.</summary>
        static void Put(GameObject go, string s)
        {
            if (s.StartsWith("tag=")) { go.tag = s.Substring(4); return; }
            if (s.StartsWith("active=")) { go.m_ActiveSelf = bool.Parse(s.Substring(7)); return; }
            int eq = s.IndexOf('=');
            string name = eq < 0 ? s : s.Substring(0, s.IndexOf('.'));
            Type t = FindScriptType(name) ?? typeof(Component).Assembly.GetType("UnityEngine." + name);
            if (t == null) return;
            if (eq < 0)
            {
                if (go.GetComponent(t) == null) AddWithRequired(go, t);
                return;
            }
            FieldInfo f = t.GetField(s.Substring(name.Length + 1, eq - name.Length - 1));
            string text = s.Substring(eq + 1);
            f.SetValue(go.GetComponent(t), f.FieldType == typeof(List<string>) ? new List<string>(text.Split('|')) : Convert.ChangeType(text, f.FieldType));
        }

        static Component AddWithRequired(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && !t.IsAbstract && go.GetComponent(t) == null) AddWithRequired(go, t);
            return go.AddRaw(type);
        }

        /// <summary>Gives each still-null serialized GameObject/Transform/component field of go's scripts a blank
        /// child object named after the field, as the Inspector wiring of a built prefab would; fields hidden from
        /// the Inspector are not wired. Arrays get their null entries filled; lists, empty rather than null as
        /// the serializer gives them, the entries ListCounts names.</summary>
        internal static void Fill(GameObject go, int depth)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true) || LeftEmpty.Contains(t.Name + "." + f.Name)) continue;
                        Type ft = f.FieldType;
                        object value = f.GetValue(c);
                        string key = t.Name + "." + f.Name;
                        int need;
                        if (Blankable(ft))
                        {
                            if ((Object)value == null) f.SetValue(c, Own(go, ft) ?? Blank(go, f.Name, ft, depth, key));
                        }
                        else if (ft.IsArray && Blankable(ft.GetElementType()) && value != null)
                        {
                            Array a = (Array)value;
                            if (ListCounts.TryGetValue(key, out need) && a.Length < need)
                            {
                                Array grown = Array.CreateInstance(ft.GetElementType(), need);
                                a.CopyTo(grown, 0);
                                f.SetValue(c, a = grown);
                            }
                            for (int i = 0; i < a.Length; i++)
                                if ((Object)a.GetValue(i) == null) a.SetValue(Blank(go, f.Name + i, ft.GetElementType(), depth, key), i);
                        }
                        else if (ft.IsGenericType && Blankable(ft.GetGenericArguments()[0]))
                        {
                            IList list = (IList)value;
                            if (list == null) f.SetValue(c, list = (IList)Activator.CreateInstance(ft));
                            if (!ListCounts.TryGetValue(key, out need)) continue;
                            for (int i = 0; i < list.Count; i++)
                                if ((Object)list[i] == null) list[i] = Blank(go, f.Name + i, ft.GetGenericArguments()[0], depth, key);
                            while (list.Count < need) list.Add(Blank(go, f.Name + list.Count, ft.GetGenericArguments()[0], depth, key));
                        }
                    }
            }
        }

        /// <summary>Reference fields ("Type.field") a prefab leaves empty (a prefab cannot hold the scene's
        /// objects): they get no blank child.</summary>
        public static HashSet<string> LeftEmpty = new HashSet<string>();

        /// <summary>Entries a List field of blank objects needs, keyed "Type.field", as the code's own indexes
        /// ask (a list only walked up to its Count stays empty).</summary>
        public static Dictionary<string, int> ListCounts = new Dictionary<string, int>
        {
            { "BallMove.list", 4 },            // BallMove.cs: list[0] .. list[3]
            { "UI_PlayerMain.ToggleList", 4 }, // UI_PlayerMain.cs: ToggleList[0] .. [3]
            { "UI_Shop.BuyNum", 3 },           // UI_Shop.cs: BuyNum[0] .. [2]
            { "UI_Shop.ImgMoneyList", 3 },     // UI_Shop.cs: ImgMoneyList[0] .. [2]
            { "UI_Sign.DayItem", 7 },          // UI_Sign.cs: one a day of the week, i < 7
            { "UI_Sign.RewardsNum", 7 },
            { "UI_Sign.IsSign", 7 },
            { "UI_Sign.SignItem", 7 },
            { "UI_Login.AtlasList", 2 },       // UI_Login.cs: AtlasList[(int)stringType], two StringInfoType values
            { "UI_Skill.EquipSkilllist", 4 },  // UI_Skill.cs: one a QuickSkillBag slot (4)
        };

        static bool Blankable(Type t)
        {
            return (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && !t.IsAbstract;
        }

        /// <summary>A game script the object or one above it in the same prefab carries: a reference field of
        /// that type points there (a panel's part wired back to its panel), not to a second copy.</summary>
        static Component Own(GameObject go, Type type)
        {
            if (type.Assembly == typeof(Component).Assembly) return null;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        static object Blank(GameObject parent, string name, Type type, int depth, string field = null)
        {
            GameObject child = new GameObject(name, parent.m_IsAsset);
            if (!parent.m_IsAsset) objects.Add(child);
            child.transform.AttachRaw(parent.transform);
            Component c = type == typeof(GameObject) || type == typeof(Transform) ? null : AddWithRequired(child, type);
            string[] scripts;
            if (field != null && PrefabScripts.TryGetValue(field, out scripts))
                foreach (string s in scripts) Put(child, s);
            if (depth + 1 < FillDepth) Fill(child, depth + 1);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            return c;
        }

        /// <summary>Makes an active object in the scene carrying the named scripts, their reference fields
        /// filled with blank children before Awake, as the scene table of the start asks.</summary>
        public static GameObject CreateObject(string name, params string[] scriptNames)
        {
            GameObject go = new GameObject(name, true);
            foreach (string s in scriptNames)
            {
                Type t = FindScriptType(s);
                if (t == null) Debug.LogError("No script named " + s);
                else if (go.GetComponent(t) == null) AddWithRequired(go, t);
            }
            Fill(go, 0);
            MakeLive(go);
            Refresh(go);
            return go;
        }

        /// <summary>Adds the named scripts (with the components they require) to an object of a scene being built,
        /// their reference fields filled as CreateObject does; they wake now if the object is active, else when
        /// the scene builder sets it active, once the scene's other objects and the Inspector's values are set.</summary>
        public static void AddScripts(GameObject go, params string[] scriptNames)
        {
            foreach (string s in scriptNames)
            {
                Type t = FindScriptType(s);
                if (t == null) Debug.LogError("No script named " + s);
                else if (go.GetComponent(t) == null) AddWithRequired(go, t);
            }
            Fill(go, 0);
            Refresh(go);
        }
    }
}
