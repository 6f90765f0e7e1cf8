// Stands in for Unity's player loop: messages, activation, coroutines, Invoke timers, deferred Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static bool building;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly System.Collections.Concurrent.ConcurrentQueue<Action> posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();
        internal class Timer { public MonoBehaviour owner; public string method; public float due, repeat; }
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        internal static void Call(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour)) return;
            var m = arg != null ? FindMethod(c.GetType(), name, 1) : null;
            var args = m != null ? new[] { arg } : null;
            m = m ?? FindMethod(c.GetType(), name, 0);
            if (m == null) return;
            try { if (m.Invoke(c, args) is IEnumerator e && name == "Start") StartCoroutine((MonoBehaviour)c, e); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            Host.Errors.Add(e);
            Debug.LogException(e);
        }

        internal static void Added(Component c)
        {
            var g = c.go;
            if (!(c is MonoBehaviour mb) || !g.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.enableSent && g.activeInHierarchy && !mb.destroyed) { mb.enableSent = true; Call(mb, "OnEnable"); }
        }

        internal static void Refresh(GameObject g)
        {
            bool now = g.activeInHierarchy;
            if (now != g.wasActive)
            {
                g.wasActive = now;
                foreach (var c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (now)
                    {
                        if (!g.activeInHierarchy) break;
                        if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                        if (mb.enabled && !mb.enableSent && g.activeInHierarchy && !mb.destroyed) { mb.enableSent = true; Call(mb, "OnEnable"); }
                    }
                    else
                    {
                        if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable"); }
                        StopCoroutines(mb);
                    }
                }
            }
            foreach (var t in g.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.go.activeInHierarchy || !mb.awoken) return;
            if (mb.enabled && !mb.enableSent) { mb.enableSent = true; Call(mb, "OnEnable"); }
            else if (!mb.enabled && mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable"); }
        }

        internal static void MakeScene(GameObject g)
        {
            g.asset = false;
            foreach (var t in g.transform.children) MakeScene(t.gameObject);
        }

        static IEnumerable<MonoBehaviour> Live() => objects.Where(g => !g.asset && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();

        internal static void Frame()
        {
            Host.FrameCount++;
            Time.Advance();
            Input.BeginFrame();
            while (posted.TryDequeue(out var act))
                try { act(); } catch (Exception e) { Report(e); }
            foreach (var mb in Live())
                if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in Live())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (var t in invokes.ToArray())
            {
                if (!t.owner) { invokes.Remove(t); continue; }
                if (Time.time < t.due) continue;
                if (t.repeat > 0) t.due += t.repeat; else invokes.Remove(t);
                Call(t.owner, t.method);
            }
            RunCoroutines(false);
            foreach (var mb in Live())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            RunCoroutines(true);
            for (int guard = 0; guard < 10; guard++)
            {
                var due = destroyQueue.Where(d => d.due <= Time.time).ToList();
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(due.Contains);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (!c.owner) { c.done = true; break; }
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.done = true; break; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.waitFrame = Host.FrameCount;
                c.until = y is WaitForSeconds w ? Time.time + w.seconds : y is WaitForSecondsRealtime r ? Time.realtimeSinceStartup + r.waitTime : 0;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            var w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.until;
            if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= c.until;
            if (w is Coroutine k) return k.done;
            if (w is AsyncOperation a) return a.isDone;
            return Host.FrameCount > c.waitFrame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || !c.owner) { c.done = true; continue; }
                if (c.owner.gameObject.activeInHierarchy && Ready(c, endOfFrame)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (c.owner == (object)mb) c.done = true;
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                var tree = g.Tree(true).ToList();
                g.dying = true;
                Refresh(g);
                foreach (var x in tree)
                    foreach (var c in x.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
                foreach (var x in tree)
                {
                    foreach (var c in x.components) Forget(c);
                    x.destroyed = true;
                    objects.Remove(x);
                }
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                if (c is MonoBehaviour mb)
                {
                    if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.go.components.Remove(c);
                Forget(c);
            }
            else o.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { StopCoroutines(mb); invokes.RemoveAll(t => t.owner == (object)mb); }
        }

        // A component type without a parameterless constructor is made by its first constructor with default arguments.
        internal static Component New(Type type)
        {
            var all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (type.IsAbstract || type.GetConstructor(all, null, Type.EmptyTypes, null) != null) return (Component)Activator.CreateInstance(type, true);
            var ctor = type.GetConstructors(all).First();
            return (Component)ctor.Invoke(ctor.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // An object that is neither a GameObject nor a component gets a member-wise shallow
            // copy, so reference fields such as arrays are shared with the original. Unity instead
            // copies their serialized data into new values.
            if (src == null) { var copy = original.ShallowCopy(); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<Object, Object>();
            bool was = building;
            building = true;
            GameObject root;
            try { root = CloneTree(src, map); }
            finally { building = was; }
            foreach (var kv in map)
                if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
            root.name = src.name + "(Clone)";
            if (parent != null)
            {
                Vector3 world = src.transform.position;
                root.transform.parentT = parent;
                parent.children.Add(root.transform);
                // Only the world position is restored, not the world rotation, so the clone keeps
                // the source's local rotation under the new parent. Unity keeps the world rotation
                // too when instantiating in world space.
                if (worldPositionStays) root.transform.position = world;
            }
            if (!was && (parent == null || !parent.gameObject.asset)) MakeScene(root);
            Refresh(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, true) { selfActive = src.selfActive, tag = src.tag, layer = src.layer };
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var comp in src.components.Skip(1))
            {
                var c = New(comp.GetType());
                c.go = g;
                g.components.Add(c);
                map[comp] = c;
            }
            foreach (var child in src.transform.children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static bool Serialized(FieldInfo f, bool engine) => !f.IsNotSerialized && (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly));

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(All))
                    if (Serialized(f, engine) && CopyValue(f.GetValue(src), f.FieldType, map, engine, depth, out var v))
                        f.SetValue(dst, v);
            }
        }

        static bool CopyValue(object v, Type declared, Dictionary<Object, Object> map, bool engine, int depth, out object result)
        {
            result = v;
            if (v == null) return true;
            if (v is Object o) { result = map.TryGetValue(o, out var m) ? m : o; return true; }
            // UnityEvent fields are not copied, so a clone keeps whatever the new component's
            // constructor made, and persistent listeners do not carry over as they do in Unity.
            if (v is Events.UnityEventBase || v is Delegate || depth > 10) return false;
            var t = v.GetType();
            if (t.IsValueType || v is string) return true;
            if (v is Array a)
            {
                var e = t.GetElementType();
                var arr = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++) if (CopyValue(a.GetValue(i), e, map, engine, depth + 1, out var x)) arr.SetValue(x, i);
                result = arr;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) l.Add(CopyValue(item, t.GetGenericArguments()[0], map, engine, depth + 1, out var x) ? x : null);
                result = l;
                return true;
            }
            if (!engine && (!t.IsSerializable || t.IsGenericType || t.Assembly == typeof(object).Assembly)) return false;
            var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
            CopyFields(v, n, map, depth + 1);
            result = n;
            return true;
        }

        internal static void Reset()
        {
            foreach (var g in objects.Where(g => !g.asset && g.transform.parentT == null).ToArray()) DestroyNow(g);
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            Time.ResetClock();
            Input.ResetState();
            EventSystems.EventSystem.current = null;
            Debug.unityLogger.logEnabled = true;
            Application.targetFrameRate = -1;
        }
    }

    public partial class YieldInstruction { }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float until;
        internal bool done;
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }

    public partial class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// A new operation counts as already finished unless stub code clears this flag. Waiting on
        /// it resumes at the next check, and completed handlers run as soon as they are added,
        /// while Unity operations finish asynchronously.
        /// </summary>
        internal bool done = true;
        Action<AsyncOperation> handlers;
        public bool isDone => done;
        public event Action<AsyncOperation> completed { add { if (done) value(this); else handlers += value; } remove { handlers -= value; } }
        internal void Complete() { done = true; var h = handlers; handlers = null; h?.Invoke(this); }
    }
}
