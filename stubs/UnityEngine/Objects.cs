// Stand-in for UnityEngine's object model (the engine cannot be had here): Object with Unity's
// null semantics for destroyed objects, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// RectTransform and ScriptableObject. The lifecycle itself is driven by EngineHost (Runtime.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public class Object
    {
        [NonSerialized] internal string mName = "";
        [NonSerialized] internal bool mDestroyed;

        public virtual string name { get { return mName; } set { mName = value; } }

        internal static bool IsNull(Object o) { return (object)o == null || o.mDestroyed; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other is Object o)
                return this == o;
            return other == null && mDestroyed;
        }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Removes the object at the end of the frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0f) { EngineHost.ScheduleDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
                return;
            if (go.mTransform.mParent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.mDontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return EngineHost.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return EngineHost.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return EngineHost.Instantiate(original, null, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return EngineHost.Instantiate(original, parent, false, true, position, rotation);
        }

        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.mName = mName + "(Clone)";
            return copy;
        }

        /// <summary>Live objects on active GameObjects only (no prefab assets).</summary>
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = EngineHost.FindObjects(type, true);
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])EngineHost.FindObjects(typeof(T), false); }

        /// <summary>The array is of the asked type, so `as AudioSource[]` works as in Unity.</summary>
        public static Object[] FindObjectsOfType(Type type) { return EngineHost.FindObjects(type, false); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> mComponents = new List<Component>();
        [NonSerialized] internal Transform mTransform;
        [NonSerialized] internal bool mActiveSelf = true;
        [NonSerialized] internal bool mIsAsset;
        [NonSerialized] internal bool mDontDestroy;
        [NonSerialized] internal string mTag = "Untagged";

        /// <summary>
        /// Any int is kept here, while Unity's layer setter accepts only 0 to 31 and logs an error
        /// for any other value.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, new Transform()) { }

        public GameObject(string name, params Type[] components)
            : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform())
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, Transform transform)
        {
            mName = name;
            mTransform = transform;
            transform.mGameObject = this;
            mComponents.Add(transform);
            EngineHost.sObjects.Add(this);
        }

        public Transform transform { get { return mTransform; } }

        /// <summary>
        /// Any string is stored as a tag and CompareTag is a plain string comparison, while Unity
        /// throws when a tag not defined in its tag list is set, and its CompareTag logs an error
        /// for such a tag.
        /// </summary>
        public string tag { get { return mTag; } set { mTag = value; } }

        public bool CompareTag(string tag) { return mTag == tag; }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && (mTransform.mParent == null || mTransform.mParent.mGameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
                return;
            mActiveSelf = value;
            EngineHost.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(mTransform is RectTransform))
                    ReplaceTransform(new RectTransform());
                return mTransform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && !required.IsAbstract && GetComponent(required) == null)
                        AddComponent(required);
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.mGameObject = this;
            mComponents.Add(component);
            EngineHost.OnComponentAdded(component);
            return component;
        }

        private void ReplaceTransform(Transform replacement)
        {
            Transform old = mTransform;
            replacement.mGameObject = this;
            replacement.CopyLocal(old);
            replacement.mParent = old.mParent;
            if (old.mParent != null)
                old.mParent.mChildren[old.mParent.mChildren.IndexOf(old)] = replacement;
            replacement.mChildren.AddRange(old.mChildren);
            foreach (Transform child in old.mChildren)
            {
                child.mParent = replacement;
            }
            mComponents[0] = replacement;
            mTransform = replacement;
            old.mDestroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
            {
                if (c is T t)
                    return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in mComponents)
            {
                if (c is T t)
                    found.Add(t);
            }
            return found.ToArray();
        }

        /// <summary>Depth first from this object; inactive objects are skipped unless asked for.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.mComponents)
            {
                if (c is T t)
                    found.Add(t);
            }
            foreach (Transform child in go.mTransform.mChildren)
            {
                CollectInChildren(child.mGameObject, includeInactive, found);
            }
        }

        /// <summary>This object first, then its parents; only active objects are searched.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = mTransform; t != null; t = t.mParent)
            {
                if (!t.mGameObject.activeInHierarchy)
                    continue;
                T found = t.mGameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object (not on inactive objects).</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in mComponents.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.mDestroyed)
                    continue;
                System.Reflection.MethodInfo method = EngineHost.FindMethod(b.GetType(), methodName, value?.GetType());
                if (method == null)
                    continue;
                received = true;
                EngineHost.Call(b, method, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.mTransform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                    return;
                mEnabled = value;
                if (this is MonoBehaviour behaviour)
                    EngineHost.Sync(behaviour);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return this is MonoBehaviour b ? b.mEnabledCalled : mEnabled && mGameObject.activeInHierarchy; }
        }
    }

    /// <summary>Awake, OnEnable, Start, Update... are found by name (private ones too) and called by EngineHost.</summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool mAwoken;
        [NonSerialized] internal bool mEnabledCalled;
        [NonSerialized] internal bool mStarted;

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, 0f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f)
                throw new ArgumentException("Invoke repeat rate has to be larger than 0.00001F");
            EngineHost.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutine(routine); }
    }

    public class ScriptableObject : Object { }

    /// <summary>Keeps local values; world values compose the parents' position, rotation and scale.</summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform mParent;
        [NonSerialized] internal readonly List<Transform> mChildren = new List<Transform>();
        [NonSerialized] private Vector3 mLocalPosition;
        [NonSerialized] private Quaternion mLocalRotation = Quaternion.identity;
        [NonSerialized] private Vector3 mLocalScale = Vector3.one;

        internal Transform() { }

        internal virtual void CopyLocal(Transform source)
        {
            mLocalPosition = source.mLocalPosition;
            mLocalRotation = source.mLocalRotation;
            mLocalScale = source.mLocalScale;
        }

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, point);
            return mParent == null ? p : mParent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = mParent == null ? point : mParent.InverseTransformPoint(point);
            p = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
            return new Vector3(Divide(p.x, mLocalScale.x), Divide(p.y, mLocalScale.y), Divide(p.z, mLocalScale.z));
        }

        private static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Rotate(Vector3 axis, float angle) { mLocalRotation = mLocalRotation * Quaternion.AngleAxis(angle, axis); }

        public Transform parent { get { return mParent; } set { SetParent(value); } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, mParent))
                return;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            mParent?.mChildren.Remove(this);
            mParent = parent;
            parent?.mChildren.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            EngineHost.OnParentChanged(mGameObject);
        }

        public int childCount { get { return mChildren.Count; } }

        public Transform GetChild(int index) { return mChildren[index]; }

        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
    }

    /// <summary>The anchored position is the local position (anchors meeting at the parent's pivot).</summary>
    public sealed class RectTransform : Transform
    {
        [NonSerialized] private Vector2 mSizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        internal override void CopyLocal(Transform source)
        {
            base.CopyLocal(source);
            if (source is RectTransform rt)
            {
                mSizeDelta = rt.mSizeDelta;
            }
        }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 sizeDelta { get { return mSizeDelta; } set { mSizeDelta = value; } }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal object mWait;
        internal int mWaitFrame;
        internal float mResumeAt;
        internal bool mDone;
        internal Coroutine mWaiter;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        /// <summary>Scaled game time.</summary>
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float mSeconds;
        private float mWaitUntil = -1f;

        /// <summary>Unscaled time.</summary>
        public WaitForSecondsRealtime(float time) { mSeconds = time; }

        public override bool keepWaiting
        {
            get
            {
                if (mWaitUntil < 0f)
                    mWaitUntil = Time.realtimeSinceStartup + mSeconds;
                if (Time.realtimeSinceStartup < mWaitUntil)
                    return true;
                mWaitUntil = -1f;
                return false;
            }
        }
    }
}
