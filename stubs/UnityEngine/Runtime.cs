// Stand-in for the Unity player loop (the engine cannot be had here): EngineHost runs frames in
// Unity's order and calls the MonoBehaviour messages found by reflection; it also instantiates,
// destroys and finds objects. Time and Input are fed by it. Host API: Step, Reset, NewPrefab,
// SendApplicationPause, QuitRequested.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        private class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float rate;
            public bool cancelled;
        }

        private enum Phase { Fixed, Update, EndOfFrame }

        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();
        private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> sMethods = new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>While above zero (a scene builder runs), no Awake/OnEnable is called yet.</summary>
        internal static int sBuilding;
        internal static bool sInFrame;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        // MARK: - Host API

        /// <summary>
        /// Runs one frame: time advance; input; pending Starts; FixedUpdate; Update; coroutines; Invokes;
        /// LateUpdate; end-of-frame coroutines; deferred destroys; pending scene load.
        /// </summary>
        public static void Step(float seconds)
        {
            sInFrame = true;
            try
            {
                Time.Advance(seconds);
                Input.BeginFrame();
                RunStarts();
                // FixedUpdate runs exactly once per Step, whatever fixedDeltaTime and the step
                // length are, unlike Unity, which runs it zero or more times per frame to keep
                // pace with fixedDeltaTime.
                RunMessage("FixedUpdate");
                RunCoroutines(Phase.Fixed);
                RunMessage("Update");
                RunCoroutines(Phase.Update);
                RunInvokes();
                RunAnimationEvents();
                RunMessage("LateUpdate");
                RunCoroutines(Phase.EndOfFrame);
                RunDestroys();
                SceneManager.RunPendingLoad();
            }
            finally
            {
                sInFrame = false;
            }
        }

        /// <summary>
        /// Destroys every live object (DontDestroyOnLoad ones too) and resets time, input, gravity, the
        /// listener volume and the pending load. Scenes and prefabs stay registered.
        /// </summary>
        public static void Reset()
        {
            sBuilding = 0;
            sInFrame = true;
            try
            {
                foreach (GameObject go in sObjects.ToArray())
                {
                    if (go.mTransform.mParent == null)
                        DestroyNow(go);
                }
            }
            finally
            {
                sInFrame = false;
            }
            sObjects.Clear();
            sBehaviours.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sAnimationEvents.Clear();
            sDestroys.Clear();
            SceneManager.ResetState();
            Time.ResetState();
            Input.ResetState();
            PlayerPrefs.Invalidate();
            Physics2D.gravity = new Vector2(0f, -9.81f);
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            AudioListener.volume = 1f;
            QuitRequested = false;
        }

        /// <summary>
        /// A prefab asset: it and the children parented to it get no lifecycle calls, are never found or
        /// destroyed by scene loads. Resources.Load&lt;GameObject&gt;(name) returns it.
        /// </summary>
        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            MakeAsset(go);
            sPrefabs[name] = go;
            return go;
        }

        /// <summary>Calls OnApplicationPause(paused) on every live MonoBehaviour of an active object.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (!b.mDestroyed && b.mGameObject.activeInHierarchy)
                    CallMessage(b, "OnApplicationPause", paused);
            }
        }

        // MARK: - Lifecycle

        internal static void SendApplicationQuit()
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (!b.mDestroyed && b.mGameObject.activeInHierarchy)
                    CallMessage(b, "OnApplicationQuit", null);
            }
        }

        internal static void MakeAsset(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
            {
                g.mIsAsset = true;
                sObjects.Remove(g);
                foreach (Component c in g.mComponents)
                {
                    if (c is MonoBehaviour b)
                        sBehaviours.Remove(b);
                }
            }
        }

        internal static void OnComponentAdded(Component component)
        {
            if (component.mGameObject.mIsAsset || !(component is MonoBehaviour b))
                return;
            sBehaviours.Add(b);
            Sync(b);
        }

        internal static void OnParentChanged(GameObject go)
        {
            Transform parent = go.mTransform.mParent;
            if (parent != null)
            {
                go.mDontDestroy = false;
                if (parent.mGameObject.mIsAsset && !go.mIsAsset)
                    MakeAsset(go);
            }
            Refresh(go);
        }

        /// <summary>Brings every behaviour under go in line with its active and enabled state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.mIsAsset || go.mDestroyed || sBuilding > 0)
                return;
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is MonoBehaviour b)
                    Sync(b);
                else if (c is AudioSource source && go.activeInHierarchy)
                    source.Wake();
            }
            if (!go.activeInHierarchy)
                StopCoroutines(c => c.mOwner.mGameObject == go);
            foreach (Transform child in go.mTransform.mChildren.ToArray())
            {
                Refresh(child.mGameObject);
            }
        }

        internal static void RefreshAll()
        {
            foreach (GameObject go in sObjects.ToArray())
            {
                if (go.mTransform.mParent == null)
                    Refresh(go);
            }
        }

        /// <summary>Awake at first activation, then OnEnable/OnDisable as active and enabled change.</summary>
        internal static void Sync(MonoBehaviour b)
        {
            GameObject go = b.mGameObject;
            if (b.mDestroyed || go.mIsAsset || sBuilding > 0)
                return;
            bool active = go.activeInHierarchy;
            if (active && !b.mAwoken)
            {
                b.mAwoken = true;
                CallMessage(b, "Awake", null);
                active = go.activeInHierarchy && !b.mDestroyed;
            }
            bool wanted = active && b.enabled;
            if (wanted && !b.mEnabledCalled)
            {
                b.mEnabledCalled = true;
                CallMessage(b, "OnEnable", null);
            }
            else if (!wanted && b.mEnabledCalled)
            {
                b.mEnabledCalled = false;
                CallMessage(b, "OnDisable", null);
            }
        }

        internal static void AwakeAsset(ScriptableObject so)
        {
            foreach (string message in new[] { "Awake", "OnEnable" })
            {
                MethodInfo method = FindMethod(so.GetType(), message, null);
                if (method != null)
                    Call(so, method, null);
            }
        }

        private static void RunStarts()
        {
            bool started;
            do
            {
                started = false;
                foreach (MonoBehaviour b in sBehaviours.ToArray())
                {
                    if (b.mDestroyed || !b.mEnabledCalled || b.mStarted)
                        continue;
                    b.mStarted = true;
                    started = true;
                    CallMessage(b, "Start", null);
                }
            } while (started);
        }

        private static void RunMessage(string message)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (!b.mDestroyed && b.mStarted && b.mEnabledCalled)
                    CallMessage(b, message, null);
            }
        }

        // MARK: - Messages

        /// <summary>The most derived method of that name (any visibility) taking no argument or one of argType.</summary>
        internal static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            if (sMethods.TryGetValue(key, out MethodInfo found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo withArg = null, withoutArg = null;
            for (Type t = type; t != null && withArg == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsAbstract || m.ContainsGenericParameters)
                        continue;
                    ParameterInfo[] parameters = m.GetParameters();
                    if (parameters.Length == 0 && withoutArg == null)
                        withoutArg = m;
                    else if (parameters.Length == 1 && argType != null && parameters[0].ParameterType.IsAssignableFrom(argType) && withArg == null)
                        withArg = m;
                }
            }
            found = withArg ?? withoutArg;
            sMethods[key] = found;
            return found;
        }

        /// <summary>Exceptions are printed and do not stop the frame, as in Unity.</summary>
        internal static void Call(object target, MethodInfo method, object arg)
        {
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        private static void CallMessage(MonoBehaviour b, string message, object arg)
        {
            MethodInfo method = FindMethod(b.GetType(), message, arg?.GetType());
            if (method != null)
                Call(b, method, arg);
        }

        // MARK: - Invoke

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            sInvokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in sInvokes)
            {
                if (e.owner == owner && (method == null || e.method == method))
                    e.cancelled = true;
            }
            sInvokes.RemoveAll(e => e.cancelled);
        }

        // Due calls run in time order; a repeating call catches up when its rate is below the frame time.
        // Calls added during this pass wait for the next frame.
        private static void RunInvokes()
        {
            List<InvokeEntry> pending = sInvokes.ToList();
            while (true)
            {
                InvokeEntry next = null;
                foreach (InvokeEntry e in pending)
                {
                    if (!e.cancelled && e.time <= Time.time && (next == null || e.time < next.time))
                        next = e;
                }
                if (next == null)
                    break;
                if (next.owner.mDestroyed)
                {
                    next.cancelled = true;
                    continue;
                }
                if (next.rate > 0f)
                    next.time += next.rate;
                else
                    next.cancelled = true;
                MethodInfo method = FindMethod(next.owner.GetType(), next.method, null);
                if (method == null)
                    Debug.LogError("Trying to Invoke method: " + next.owner.GetType().Name + "." + next.method + " couldn't be called.");
                else
                    Call(next.owner, method, null);
            }
            sInvokes.RemoveAll(e => e.cancelled);
        }

        // MARK: - Animation events

        private class AnimationEvent
        {
            public Animator animator;
            public float time;
            public string method;
            public GameObject target;
        }

        private static readonly List<AnimationEvent> sAnimationEvents = new List<AnimationEvent>();

        internal static void AddAnimationEvent(Animator animator, float delay, string method, GameObject target)
        {
            sAnimationEvents.Add(new AnimationEvent { animator = animator, time = Time.time + delay, method = method, target = target });
        }

        // Due events of playing clips call their method on the animator's object, or switch their
        // object on; an animator that is destroyed or inactive plays nothing.
        private static void RunAnimationEvents()
        {
            foreach (AnimationEvent e in sAnimationEvents.ToArray())
            {
                if (e.time > Time.time)
                    continue;
                sAnimationEvents.Remove(e);
                if (e.animator == null || !e.animator.enabled || !e.animator.gameObject.activeInHierarchy)
                    continue;
                if (e.target != null)
                    e.target.SetActive(true);
                else
                    e.animator.gameObject.SendMessage(e.method, null, SendMessageOptions.DontRequireReceiver);
            }
        }

        // MARK: - Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (owner.mDestroyed || owner.mGameObject.mIsAsset || !owner.mGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { mOwner = owner, mRoutine = routine };
            sCoroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine == null)
                return;
            coroutine.mDone = true;
            sCoroutines.Remove(coroutine);
        }

        /// <summary>Stops the owner's coroutine running routine, or all of them when routine is null.</summary>
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            StopCoroutines(c => c.mOwner == owner && (routine == null || c.mRoutine == routine));
        }

        private static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in sCoroutines.FindAll(match))
            {
                StopCoroutine(c);
            }
        }

        private static void RunCoroutines(Phase phase)
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.mDone)
                    continue;
                bool ready;
                switch (c.mWait)
                {
                    case WaitForEndOfFrame _:
                        ready = phase == Phase.EndOfFrame;
                        break;
                    case WaitForFixedUpdate _:
                        ready = phase == Phase.Fixed && c.mWaitFrame < Time.frameCount;
                        break;
                    case Coroutine _:
                        ready = false;
                        break;
                    case WaitForSeconds _:
                        ready = phase == Phase.Update && c.mWaitFrame < Time.frameCount && Time.time >= c.mResumeAt;
                        break;
                    case CustomYieldInstruction custom:
                        ready = phase == Phase.Update && c.mWaitFrame < Time.frameCount && !custom.keepWaiting;
                        break;
                    default:
                        ready = phase == Phase.Update && c.mWaitFrame < Time.frameCount;
                        break;
                }
                if (ready)
                    Advance(c);
            }
        }

        private static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.mDone)
                return;
            if (!more)
            {
                Finish(c);
                return;
            }
            object wait = c.mRoutine.Current;
            c.mWait = wait;
            c.mWaitFrame = Time.frameCount;
            switch (wait)
            {
                case WaitForSeconds seconds:
                    c.mResumeAt = Time.time + seconds.mSeconds;
                    break;
                case CustomYieldInstruction custom:
                    bool started = custom.keepWaiting;
                    break;
                case Coroutine child:
                    if (child.mDone)
                        c.mWait = null;
                    else
                        child.mWaiter = c;
                    break;
                case IEnumerator nested:
                    Coroutine inner = new Coroutine { mOwner = c.mOwner, mRoutine = nested, mWaiter = c };
                    c.mWait = inner;
                    sCoroutines.Add(inner);
                    Advance(inner);
                    break;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.mDone = true;
            sCoroutines.Remove(c);
            Coroutine waiter = c.mWaiter;
            c.mWaiter = null;
            if (waiter != null && !waiter.mDone)
                Advance(waiter);
        }

        // MARK: - Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj))
                return;
            sDestroys.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : float.NegativeInfinity));
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> entry in sDestroys.ToArray())
            {
                if (entry.Value > Time.time)
                    continue;
                sDestroys.Remove(entry);
                DestroyNow(entry.Key);
            }
        }

        /// <summary>OnDisable then OnDestroy down the hierarchy, then the objects become null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed)
                return;
            if (obj is GameObject go)
            {
                if (go.mIsAsset)
                {
                    Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                    return;
                }
                List<GameObject> all = Subtree(go);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.mComponents.ToArray())
                    {
                        if (c is MonoBehaviour b && b.mEnabledCalled)
                        {
                            b.mEnabledCalled = false;
                            CallMessage(b, "OnDisable", null);
                        }
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.mComponents.ToArray())
                    {
                        if (c is MonoBehaviour b && b.mAwoken)
                            CallMessage(b, "OnDestroy", null);
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.mComponents.ToArray())
                    {
                        Forget(c);
                    }
                    g.mDestroyed = true;
                    sObjects.Remove(g);
                }
                go.mTransform.mParent?.mChildren.Remove(go.mTransform);
                go.mTransform.mParent = null;
            }
            else if (obj is Component component)
            {
                if (component is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + component.name + "'.");
                    return;
                }
                if (component is MonoBehaviour b)
                {
                    if (b.mEnabledCalled)
                    {
                        b.mEnabledCalled = false;
                        CallMessage(b, "OnDisable", null);
                    }
                    if (b.mAwoken)
                        CallMessage(b, "OnDestroy", null);
                }
                component.mGameObject.mComponents.Remove(component);
                Forget(component);
            }
            else
            {
                obj.mDestroyed = true;
            }
        }

        private static void Forget(Component c)
        {
            c.mDestroyed = true;
            if (c is MonoBehaviour b)
            {
                sBehaviours.Remove(b);
                CancelInvoke(b, null);
                StopCoroutine(b, null);
            }
        }

        internal static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> all = new List<GameObject> { go };
            for (int i = 0; i < all.Count; i++)
            {
                foreach (Transform child in all[i].mTransform.mChildren)
                {
                    all.Add(child.mGameObject);
                }
            }
            return all;
        }

        internal static void TearDownScene()
        {
            foreach (GameObject go in sObjects.ToArray())
            {
                if (!go.mDestroyed && go.mTransform.mParent == null && !go.mDontDestroy)
                    DestroyNow(go);
            }
        }

        // MARK: - Find

        internal static Object[] FindObjects(Type type, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in sObjects)
            {
                if (go.mDestroyed || !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.mComponents)
                {
                    if (type.IsInstanceOfType(c))
                        found.Add(c);
                }
                if (firstOnly && found.Count > 0)
                    break;
            }
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }

        // MARK: - Instantiate

        /// <summary>
        /// Copies the hierarchy with its components. Fields are copied as Unity serializes them (public or
        /// [SerializeField] in game classes; every field not [NonSerialized] in the engine stand-ins);
        /// references into the copied hierarchy point at the copies.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation) where T : Object
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                return (T)original.CloneAsset();

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject copy;
            sBuilding++;
            try
            {
                copy = CopyHierarchy(source, null, map, sources);
                foreach (Component c in sources)
                {
                    CopyFields(c, map[c], map, true);
                }
                copy.mName = source.mName + "(Clone)";
                Transform t = copy.mTransform;
                if (hasPose)
                {
                    t.SetParent(parent, false);
                    t.position = position;
                    t.rotation = rotation;
                }
                else if (parent != null)
                {
                    t.SetParent(parent, worldPositionStays);
                }
                else if (source.mTransform.mParent != null)
                {
                    t.position = source.mTransform.position;
                    t.rotation = source.mTransform.rotation;
                }
            }
            finally
            {
                sBuilding--;
            }
            Refresh(copy);
            return (T)(original is GameObject ? copy : map[original]);
        }

        private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            Transform transform = (Transform)Activator.CreateInstance(source.mTransform.GetType(), true);
            transform.CopyLocal(source.mTransform);
            GameObject copy = new GameObject(source.mName, transform);
            copy.mTag = source.mTag;
            copy.layer = source.layer;
            copy.mActiveSelf = source.mActiveSelf;
            if (parent != null)
            {
                transform.mParent = parent;
                parent.mChildren.Add(transform);
            }
            map[source] = copy;
            map[source.mTransform] = transform;
            foreach (Component c in source.mComponents)
            {
                if (c is Transform)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.mGameObject = copy;
                copy.mComponents.Add(cc);
                map[c] = cc;
                sources.Add(c);
                OnComponentAdded(cc);
            }
            foreach (Transform child in source.mTransform.mChildren)
            {
                CopyHierarchy(child.mGameObject, transform, map, sources);
            }
            return copy;
        }

        private static bool IsStandInType(Type type)
        {
            string ns = type.Namespace ?? "";
            return ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || ns == "TMPro";
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map, bool serializedOnly)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (JsonUtility.IsNonSerialized(f))
                        continue;
                    if (serializedOnly && !IsStandInType(t) && !JsonUtility.IsSerialized(f))
                        continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            Type type = value.GetType();
            if (value is Object || type.IsPrimitive || type.IsEnum || value is string)
                return value;
            if (value is Delegate d)
                return RemapDelegate(d, map);
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (JsonUtility.IsSerializableType(type) && !(type.IsValueType && IsStandInType(type)))
            {
                object copy = JsonUtility.NewInstance(type);
                if (!type.IsValueType)
                    map[value] = copy;
                CopyFields(value, copy, map, false);
                return copy;
            }
            return value;
        }

        // A listener on an object of the copied hierarchy is moved to its copy; closures stay as they are.
        private static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                Delegate moved = single;
                if (single.Target != null && map.TryGetValue(single.Target, out object target))
                    moved = Delegate.CreateDelegate(single.GetType(), target, single.Method);
                result = Delegate.Combine(result, moved);
            }
            return result;
        }
    }

    public static class Time
    {
        private static float sTimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>Unscaled time run by the host's frames (not the wall clock).</summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return sTimeScale; }
            set { sTimeScale = Math.Max(0f, value); }
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            // deltaTime is seconds times timeScale with no cap, so Step(0.5f) at timeScale 2 gives
            // 1. Unity limits deltaTime by Time.maximumDeltaTime, and inside FixedUpdate it
            // returns fixedDeltaTime, whereas this stub keeps the frame value there.
            deltaTime = seconds * sTimeScale;
            time += deltaTime;
            unscaledTime += seconds;
            realtimeSinceStartup += seconds;
        }

        internal static void ResetState()
        {
            sTimeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum TouchPhase
    {
        Began,
        Ended = 3,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    /// <summary>
    /// Fed by the host: what it simulates is seen during the next frame only. As on a phone, there is no
    /// mouse, and touches also drive the mouse button 0 queries.
    /// </summary>
    public static class Input
    {
        private static readonly List<Touch> sPendingTouches = new List<Touch>();
        private static readonly List<KeyCode> sPendingKeys = new List<KeyCode>();
        private static Touch[] sTouches = new Touch[0];
        private static HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();

        public static void SimulateTouch(TouchPhase phase, Vector2 position)
        {
            // Every simulated touch has tapCount 1 and a fingerId equal to its index among the
            // touches pending for the next frame. Unity instead counts quick repeated taps in
            // tapCount.
            sPendingTouches.Add(new Touch { fingerId = sPendingTouches.Count, position = position, phase = phase, tapCount = 1 });
        }

        public static void SimulateKeyDown(KeyCode key) { sPendingKeys.Add(key); }

        internal static void BeginFrame()
        {
            sTouches = sPendingTouches.ToArray();
            sPendingTouches.Clear();
            if (sTouches.Length > 0)
                mousePosition = sTouches[0].position;
            sKeysDown = new HashSet<KeyCode>(sPendingKeys);
            sPendingKeys.Clear();
        }

        internal static void ResetState()
        {
            sPendingTouches.Clear();
            sPendingKeys.Clear();
            sTouches = new Touch[0];
            sKeysDown = new HashSet<KeyCode>();
            mousePosition = Vector3.zero;
        }

        public static int touchCount { get { return sTouches.Length; } }
        public static Touch GetTouch(int index) { return sTouches[index]; }

        /// <summary>A simulated key is down during one frame.</summary>
        public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }

        public static bool mousePresent { get { return false; } }
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && sTouches.Any(t => t.phase == TouchPhase.Began); }
    }
}
