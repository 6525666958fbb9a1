// Stand-in for the engine's player loop and scene loader: the host side that steps frames, presses keys, registers scenes and assets, sets serialized fields and resets the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class UnityHost
    {
        /// <summary>
        /// A power of two, so that Time.time, the sum of the frame times, stays exact.
        /// </summary>
        public const float FrameTime = 1f / 64f;

        public static readonly List<string> Log = new List<string>();

        public static bool QuitRequested { get; internal set; }

        public static event Action WorldReset;

        public static string Version
        {
            set => Application.version = value;
        }

        public static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

        public static void AddScene(string name, Action build) => World.scenes.Add((name, build));

        public static void RegisterResource(string path, Object asset) => Resources.assets[path] = asset;

        /// <summary>
        /// A GameObject kept as an asset: in no scene, sent no messages and never found until it is instantiated. Objects
        /// parented under it become part of it; parent them before adding their components.
        /// </summary>
        public static GameObject Asset(string name)
        {
            var go = new GameObject(name);
            World.MakeAsset(go);
            return go;
        }

        public static void SetField(object target, string field, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, World.Fields) ?? type.GetField("<" + field + ">k__BackingField", World.Fields);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static void Press(KeyCode key) => Input.pressing.Add(key);

        public static void Release(KeyCode key) => Input.releasing.Add(key);

        public static void Tap(KeyCode key)
        {
            Press(key);
            Step();
            Release(key);
            Step();
        }

        public static void Wait(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime));

        public static void Step(int frames = 1)
        {
            for (var i = 0; i < frames && !QuitRequested; i++)
                World.Frame();
        }

        internal static void Track(AsyncOperation operation) => World.tracked.Add(operation);

        internal static void Write(string prefix, object message) => Log.Add(prefix + message);

        /// <summary>
        /// Destroys every object and forgets the scenes, assets, keys, time, saved prefs and logs, for a fresh start.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in World.objects.Where(g => g.transform.parent == null).ToList())
                World.DestroyNow(go);
            World.objects.Clear();
            World.destroyQueue.Clear();
            World.coroutines.Clear();
            World.invokes.Clear();
            World.tracked.Clear();
            World.scenes.Clear();
            World.activeScene = -1;
            World.pendingLoad = (-1, null);
            Resources.assets.Clear();
            SceneManager.ClearListeners();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.pressing.Clear();
            Input.releasing.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            File.Delete(PlayerPrefs.FilePath);
            PlayerPrefs.Forget();
            Log.Clear();
            QuitRequested = false;
            WorldReset?.Invoke();
        }
    }

    /// <summary>
    /// The objects of the loaded scene and the kept ones, and the frame loop that sends them the engine's messages.
    /// </summary>
    internal static class World
    {
        public const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public record Invocation(MonoBehaviour owner, string method, float at, float repeat)
        {
            public float at { get; set; } = at;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<Object> destroyQueue = new List<Object>();
        public static readonly List<Coroutine> coroutines = new List<Coroutine>();
        public static readonly List<Invocation> invokes = new List<Invocation>();
        public static readonly List<AsyncOperation> tracked = new List<AsyncOperation>();
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static int activeScene = -1;
        public static (int index, AsyncOperation operation) pendingLoad = (-1, null);
        private static bool building;

        // ---------- objects ----------

        public static Component Attach(GameObject go, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = go;
            go.components.Add(component);
            return component;
        }

        public static bool Live(GameObject go) => !building && !go.asset && !go.destroyed;

        public static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var descendant in Subtree(child.gameObject))
                    yield return descendant;
        }

        public static void MakeAsset(GameObject go)
        {
            foreach (var g in Subtree(go))
            {
                g.asset = true;
                objects.Remove(g);
            }
        }

        public static IEnumerable<T> Find<T>() where T : Object =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        // ---------- messages ----------

        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var cached))
                return cached;
            MethodInfo found = null;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(Methods).FirstOrDefault(m => m.Name == name);
            return methodCache[(type, name)] = found;
        }

        /// <summary>
        /// Calls a message by name; an exception is logged, as the engine does, and the frame goes on.
        /// </summary>
        public static object Call(object target, MethodInfo method, params object[] args)
        {
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        private static void Message(MonoBehaviour behaviour, string name)
        {
            var method = FindMethod(behaviour.GetType(), name);
            if (method == null || method.GetParameters().Length != 0)
                return;
            var result = Call(behaviour, method);
            if (result is IEnumerator routine)
                StartCoroutine(behaviour, routine);
        }

        public static void SendMessage(GameObject go, string name, object value, bool requireReceiver)
        {
            var received = false;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                var method = FindMethod(behaviour.GetType(), name);
                if (method == null)
                    continue;
                received = true;
                Call(behaviour, method, value);
            }
            if (!received && requireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        /// <summary>
        /// Awake once, then OnEnable when enabled: what the engine sends a component that becomes active.
        /// </summary>
        public static void Wake(Component component)
        {
            if (!(component is MonoBehaviour behaviour) || behaviour.destroyed)
                return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Message(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.onEnabled && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
            {
                behaviour.onEnabled = true;
                Message(behaviour, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour behaviour)
        {
            if (!behaviour.onEnabled)
                return;
            behaviour.onEnabled = false;
            Message(behaviour, "OnDisable");
        }

        public static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour mono) || !Live(mono.gameObject) || !mono.gameObject.activeInHierarchy)
                return;
            if (mono.enabled)
                Wake(mono);
            else
                Sleep(mono);
        }

        /// <summary>
        /// Runs a change of active state or parent, then sends OnDisable to what went inactive and Awake/OnEnable to what
        /// became active.
        /// </summary>
        public static void ChangeActivation(GameObject root, Action change)
        {
            var before = Subtree(root).ToDictionary(g => g, g => g.activeInHierarchy);
            change();
            if (!Live(root))
                return;
            foreach (var (go, wasActive) in before)
            {
                var isActive = go.activeInHierarchy;
                if (wasActive && !isActive)
                    go.components.OfType<MonoBehaviour>().ToList().ForEach(Sleep);
                else if (!wasActive && isActive)
                    go.components.ToList().ForEach(Wake);
            }
        }

        // ---------- destroy ----------

        public static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (var component in go.components.ToList())
                    DestroyNow(component);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken && Live(behaviour.gameObject))
                {
                    Sleep(behaviour);
                    Message(behaviour, "OnDestroy");
                }
                component.destroyed = true;
                component.host.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // ---------- instantiate ----------

        public static T Clone<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity's Instantiate also copies ScriptableObjects and other assets, but here any
            // Object that is neither a GameObject nor a component throws.
            if (source == null)
                throw new ArgumentException("Only GameObjects and components can be instantiated here");
            var map = new Dictionary<Object, Object>();
            var copy = CopyObject(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                CopyFields(pair.Key, pair.Value, map);
            if (parent != null)
                copy.transform.SetParent(parent, false);
            if (Live(copy) && copy.activeInHierarchy)
                foreach (var go in Subtree(copy).ToList())
                    if (go.activeInHierarchy)
                        go.components.ToList().ForEach(Wake);
            return (T)map[original];
        }

        private static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
                map[component] = Attach(copy, component.GetType());
            foreach (var child in source.transform.children)
            {
                var childCopy = CopyObject(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static bool EngineType(Type type) => type.Assembly == typeof(World).Assembly;

        public static bool IsSerialized(FieldInfo field) =>
            !field.IsStatic && !field.Attributes.HasFlag(FieldAttributes.NotSerialized) && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType) &&
            (field.IsPublic || field.IsDefined(typeof(SerializeField)) || EngineType(field.DeclaringType));

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var field in t.GetFields(Fields).Where(IsSerialized))
                    yield return field;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(from.GetType()))
            {
                var value = CopyValue(field.GetValue(from), map, out var copied);
                if (copied)
                    field.SetValue(to, value);
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, out bool copied)
        {
            copied = true;
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out var mapped) ? mapped : obj;
                case string _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                        newArray.SetValue(CopyValue(array.GetValue(i), map, out _), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        newList.Add(CopyValue(item, map, out _));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
                return value;
            if (type.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(type) && (type.IsValueType || type.Namespace?.StartsWith("System") != true))
            {
                var copy = New(type);
                CopyFields(value, copy, map);
                return copy;
            }
            copied = type.IsValueType;
            return value;
        }

        /// <summary>
        /// A new object as the serializer makes one: by its parameterless constructor, else uninitialized.
        /// </summary>
        public static object New(Type type)
        {
            var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return constructor != null ? constructor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>
        /// As the engine's serializer: a serialized array, list or serializable class field is never null.
        /// </summary>
        public static void FillSerializedDefaults(object target, int depth = 0)
        {
            // Nesting stops after five levels (depths 0 to 4), unlike Unity's serializer, whose
            // depth limit is ten.
            if (depth > 4)
                return;
            foreach (var field in SerializedFields(target.GetType()))
            {
                if (field.GetValue(target) != null || field.FieldType.IsValueType)
                    continue;
                var type = field.FieldType;
                if (type.IsArray)
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    field.SetValue(target, Activator.CreateInstance(type));
                else if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute)) && !typeof(Object).IsAssignableFrom(type) && type != typeof(string) && type.Namespace?.StartsWith("System") != true)
                {
                    var value = New(type);
                    FillSerializedDefaults(value, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }

        // ---------- coroutines ----------

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Advance(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                return;
            }
            var current = coroutine.routine.Current;
            coroutine.yieldedFrame = Time.frameCount;
            if (current is WaitForSeconds wait)
                coroutine.resumeAt = Time.time + wait.seconds;
            if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                current = StartCoroutine(coroutine.owner, nested);
            coroutine.waitingFor = current;
        }

        private static bool Ready(Coroutine coroutine, bool endOfFrame)
        {
            switch (coroutine.waitingFor)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.time >= coroutine.resumeAt;
                case CustomYieldInstruction custom:
                    return !endOfFrame && coroutine.yieldedFrame < Time.frameCount && !custom.keepWaiting;
                case AsyncOperation operation:
                    return !endOfFrame && operation.isDone;
                case Coroutine other:
                    return !endOfFrame && other.done;
                default:
                    return !endOfFrame && coroutine.yieldedFrame < Time.frameCount;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.done || coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                    continue;
                }
                if (Ready(coroutine, endOfFrame))
                    Advance(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void RunInvokes()
        {
            foreach (var invocation in invokes.ToList())
            {
                if (invocation.owner == null)
                {
                    invokes.Remove(invocation);
                    continue;
                }
                if (Time.time < invocation.at)
                    continue;
                var method = FindMethod(invocation.owner.GetType(), invocation.method);
                if (method == null || method.GetParameters().Length != 0)
                    Debug.LogError("Trying to Invoke method: " + invocation.owner.GetType().Name + "." + invocation.method + " couldn't be called.");
                else
                    Call(invocation.owner, method);
                if (invocation.repeat > 0)
                    invocation.at += invocation.repeat;
                else
                    invokes.Remove(invocation);
            }
        }

        // ---------- frame ----------

        private static IEnumerable<MonoBehaviour> Running() =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled && b.awoken).ToList();

        public static void Frame()
        {
            Time.frameCount++;
            // Time always advances by exactly FrameTime, unlike Unity, where the step follows real
            // elapsed time.
            Time.time += UnityHost.FrameTime;
            Input.NextFrame();
            // This frame loop sends no FixedUpdate message, unlike Unity, which calls FixedUpdate
            // on a fixed timestep, zero or more times per frame.
            Physics.SimulateTriggers();
            foreach (var behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                Message(behaviour, "Start");
            }
            foreach (var behaviour in Running().Where(b => b.started))
                if (!behaviour.destroyed && behaviour.isActiveAndEnabled)
                    Message(behaviour, "Update");
            foreach (var operation in tracked.Where(o => o.Ready()).ToList())
            {
                tracked.Remove(operation);
                operation.Complete();
            }
            RunInvokes();
            RunCoroutines(false);
            foreach (var behaviour in Running().Where(b => b.started))
                if (!behaviour.destroyed && behaviour.isActiveAndEnabled)
                    Message(behaviour, "LateUpdate");
            RunCoroutines(true);
            // Queued destruction runs after the end-of-frame coroutines, unlike Unity, which
            // destroys objects after the update loop and before rendering, so before
            // WaitForEndOfFrame resumes.
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (pendingLoad.index >= 0)
                LoadNow();
        }

        private static void LoadNow()
        {
            var (index, operation) = pendingLoad;
            pendingLoad = (-1, null);
            foreach (var go in objects.Where(g => !g.kept && g.transform.parent == null).ToList())
                DestroyNow(go);
            activeScene = index;
            var existing = new HashSet<GameObject>(objects);
            building = true;
            try
            {
                scenes[index].build?.Invoke();
            }
            finally
            {
                building = false;
            }
            foreach (var go in objects.Where(g => !existing.Contains(g)).ToList())
                if (go.activeInHierarchy)
                    go.components.ToList().ForEach(Wake);
            SceneManager.RaiseSceneLoaded(SceneManager.GetActiveScene());
            operation?.Complete();
        }
    }
}
