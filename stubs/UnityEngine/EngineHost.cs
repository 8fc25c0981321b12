// Stand-in for the Unity player loop: runs frames (lifecycle messages, coroutines, Invoke, deferred Destroy, scene loads) for the player and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        sealed class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
        }

        sealed class PendingScene
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation operation;
        }

        static readonly List<GameObject> liveObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly List<PendingScene> sceneLoads = new List<PendingScene>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static string activeScene = "";

        public static Action<string> SceneLoader { get; set; }
        public static Action<string, GameObject> PrefabSetup { get; set; }
        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static List<Exception> Errors { get; } = new List<Exception>();
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static bool QuitRequested { get; internal set; }

        public static void Frame(float deltaTime = 1f / 30f)
        {
            Time.unscaledDeltaTime = deltaTime;
            // No cap applies here, unlike Unity's Time.maximumDeltaTime limit on deltaTime.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;
            // Advances by the frame time given, not by the wall clock as in Unity.
            Time.realtimeSinceStartup += deltaTime;
            Time.frameCount++;

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!Runs(mb) || mb.started) continue;
                mb.started = true;
                if (CallMessage(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, "Start");
            }
            // Runs exactly once per frame here whatever deltaTime is, while Unity runs FixedUpdate
            // once per fixed timestep that fits in the elapsed time, which may be zero or several
            // times.
            CallAll("FixedUpdate");
            CallAll("Update");
            RunCoroutines(false);
            RunInvokes();
            CallAll("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            RunSceneLoads();
        }

        public static void Reset()
        {
            sceneLoads.Clear();
            foreach (GameObject go in liveObjects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            liveObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Resources.templates.Clear();
            Errors.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            activeScene = "";
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
        }

        public static void FillSerializedFields(Component component) => SerializedFields.FillPlaceholder(component, 0);

        public static void Report(Exception e)
        {
            if (e is TargetInvocationException { InnerException: not null } tie) e = tie.InnerException;
            Errors.Add(e);
            Debug.LogException(e);
        }

        internal static void Register(GameObject go) => liveObjects.Add(go);

        internal static void RemoveRef<T>(List<T> list, T item) => list.RemoveAll(x => ReferenceEquals(x, item));

        public static IEnumerable<GameObject> LiveObjects() => liveObjects.ToArray().Where(go => !go.destroyed);

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runs(mb)) CallMessage(mb, message);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            if (methods.TryGetValue((type, name, parameterCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            methods[(type, name, parameterCount)] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        static object CallMessage(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            return m == null ? null : Call(mb, m, null);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is not MonoBehaviour mb || !c.gameObject.live) return;
            behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) AwakeAndEnable(mb);
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.enabled && !mb.enableNotified && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableNotified = true;
                CallMessage(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableNotified) return;
            mb.enableNotified = false;
            CallMessage(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is not MonoBehaviour mb || mb.gameObject == null || !mb.gameObject.live || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) AwakeAndEnable(mb);
            else Disable(mb);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.live || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed) AwakeAndEnable(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active && go.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is not MonoBehaviour mb) continue;
                Disable(mb);
                StopCoroutines(mb, co => true);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is GameObject go) go.destroyPending = true;
            destroys.Add((obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            while (true)
            {
                var due = destroys.Where(d => d.time <= Time.time).ToArray();
                if (due.Length == 0) return;
                destroys.RemoveAll(d => d.time <= Time.time);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.live && go.activeInHierarchy) Deactivate(go);
                    DestroyTree(go);
                    if (go.transform.parentTransform != null) RemoveRef(go.transform.parentTransform.children, go.transform);
                    go.transform.parentTransform = null;
                    break;
                // Destroying a Transform is ignored here without a message, while Unity refuses it
                // and logs an error.
                case Transform:
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) DestroyBehaviour(mb);
                    c.destroyed = true;
                    if (c.gameObject != null) RemoveRef(c.gameObject.components, c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) DestroyBehaviour(mb);
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
            RemoveRef(liveObjects, go);
        }

        static void DestroyBehaviour(MonoBehaviour mb)
        {
            Disable(mb);
            StopCoroutines(mb, co => true);
            CancelInvokes(mb, null);
            if (mb.awoken && !mb.destroyed) CallMessage(mb, "OnDestroy");
            RemoveRef(behaviours, mb);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.live || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner && !co.finished && match(co)) co.finished = true;
            coroutines.RemoveAll(co => co.finished);
        }

        static void Step(Coroutine co)
        {
            while (!co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.finished = true;
                    return;
                }
                if (co.finished) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.finished = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = current;
                co.yieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait) co.resumeTime = Time.time + wait.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.waitFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            return co.waitFor switch
            {
                WaitForSeconds => Time.time >= co.resumeTime,
                AsyncOperation op => op.isDone,
                Coroutine other => other.finished,
                _ => Time.frameCount > co.yieldFrame,
            };
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.finished && Ready(co, endOfFrame)) Step(co);
            coroutines.RemoveAll(co => co.finished);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new PendingInvoke { target = target, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == (object)target && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (i.time > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.time += i.repeat;
                else invokes.Remove(i);
                MethodInfo m = FindMethod(i.target.GetType(), i.method, 0);
                if (m != null && !i.target.destroyed) Call(i.target, m, null);
            }
        }

        internal static void RequestScene(string name, LoadSceneMode mode, AsyncOperation operation)
        {
            sceneLoads.Add(new PendingScene { name = name, mode = mode, operation = operation });
        }

        static void RunSceneLoads()
        {
            while (sceneLoads.Count > 0)
            {
                PendingScene load = sceneLoads[0];
                if (load.operation != null)
                {
                    load.operation.currentProgress = 0.9f;
                    if (!load.operation.allowSceneActivation) return;
                }
                sceneLoads.RemoveAt(0);
                if (load.mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in LiveObjects().Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToArray()) DestroyNow(go);
                    activeScene = load.name;
                }
                // Without a SceneLoader, a Single load only clears the old root objects and sets
                // activeScene, and no scene content is built.
                SceneLoader?.Invoke(load.name);
                load.operation?.Complete();
            }
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                SerializedFields.CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneStructure(source, map, pairs);
            foreach (var (from, to) in pairs)
            {
                SerializedFields.CopyFields(from, to, map, 0);
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            }
            root.name = source.name + "(Clone)";
            Transform t = root.transform;
            if (position.HasValue)
            {
                t.localPosition = position.Value;
                t.localRotation = rotation.Value;
                t.localScale = source.transform.localScale;
                if (parent != null) t.SetParent(parent, true);
            }
            else if (parent != null && !worldPositionStays)
            {
                t.SetParent(parent, false);
            }
            else
            {
                t.localPosition = source.transform.position;
                t.localRotation = source.transform.rotation;
                if (parent != null) t.SetParent(parent, true);
            }
            MakeLive(root);
            if (root.activeInHierarchy) Activate(root);
            return original is Component c ? (Object)map[c] : root;
        }

        static GameObject CloneStructure(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, active = source.active };
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component added = copy.Attach(c.GetType());
                map[c] = added;
                pairs.Add((c, added));
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject childCopy = CloneStructure(child.gameObject, map, pairs);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void MakeLive(GameObject go)
        {
            go.live = true;
            Register(go);
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb) behaviours.Add(mb);
            foreach (Transform child in go.transform.children) MakeLive(child.gameObject);
        }
    }
}
