// Stand-in for UnityEngine's rendering, animation and audio components (the engine cannot be had
// here): cameras, renderers, canvases, animators, particle systems, cloth and audio sources keep the
// values set on them; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite() { }
    }

    public class Material : Object
    {
        internal Material() { }

        /// <summary>
        /// The copy takes only the name and color of source in this stub, unlike Unity, whose
        /// Material copy constructor also copies the shader and all of its properties.
        /// </summary>
        public Material(Material source)
        {
            mName = source.name;
            color = source.color;
        }

        public Color color { get; set; } = Color.white;
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }
    }

    /// <summary>The scene's camera is the active Camera on the object tagged "MainCamera".</summary>
    public class Camera : Behaviour
    {
        private float mAspect;

        /// <summary>
        /// A new camera is orthographic in this stub, unlike a Camera added in Unity, which starts
        /// with a perspective projection.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        /// <summary>The screen's width over height unless set.</summary>
        public float aspect
        {
            get { return mAspect > 0f ? mAspect : (float)Screen.width / Screen.height; }
            set { mAspect = value; }
        }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.sObjects)
                {
                    if (go.mTag != "MainCamera" || go.mDestroyed || !go.activeInHierarchy)
                        continue;
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                        return camera;
                }
                return null;
            }
        }

        /// <summary>Orthographic projection of the screen (pixels) onto the world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The camera's rotation and its orthographic flag are ignored, so the point is always
            // mapped as by an unrotated orthographic camera, unlike Unity, which applies the
            // camera's full projection and transform.
            Vector3 center = transform.position;
            float height = orthographicSize * 2f;
            return new Vector3(
                center.x + (position.x / Screen.width - 0.5f) * height * aspect,
                center.y + (position.y / Screen.height - 0.5f) * height,
                center.z + position.z);
        }
    }

    public abstract class Renderer : Component
    {
        private Material mSharedMaterial;
        [NonSerialized] private bool mOwnsMaterial;

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material sharedMaterial
        {
            get { return mSharedMaterial; }
            set { mSharedMaterial = value; mOwnsMaterial = false; }
        }

        /// <summary>As in Unity, reading it gives the renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (mSharedMaterial != null && !mOwnsMaterial)
                {
                    mSharedMaterial = new Material(mSharedMaterial);
                    mSharedMaterial.name += " (Instance)";
                    mOwnsMaterial = true;
                }
                return mSharedMaterial;
            }
            set { mSharedMaterial = value; mOwnsMaterial = true; }
        }

        /// <summary>
        /// The bounds are a zero-size box at the transform's position in this stub, unlike Unity,
        /// which derives a renderer's bounds from what it draws.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                // The bounds come only from size and the absolute scale, ignoring the sprite and
                // any rotation, unlike Unity, which takes them from the sprite itself when the
                // draw mode is simple.
                Vector3 scale = transform.localScale;
                return new Bounds(transform.position, new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y), 0f));
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class CanvasRenderer : Component
    {
        private float mAlpha = 1f;

        public void SetAlpha(float alpha) { mAlpha = alpha; }
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter,
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    /// <summary>OnGUI is never called: nothing is drawn.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    /// <summary>Keeps parameter values.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, object> mParameters = new Dictionary<string, object>();

        // The clips of the controller that the scene gives this animator: setting a trigger, or a bool
        // to true, plays the clip of that parameter, whose events call a method of this object's
        // components, or switch an object on, once their time has passed (host API: AddEvent,
        // AddActivation).
        [Serializable]
        private class ClipEvent
        {
            public string parameter;
            public float time;
            public string function;
            public GameObject target;
        }

        private List<ClipEvent> mClipEvents = new List<ClipEvent>();

        public void AddEvent(string parameter, float time, string functionName)
        {
            mClipEvents.Add(new ClipEvent { parameter = parameter, time = time, function = functionName });
        }

        public void AddActivation(string parameter, float time, GameObject target)
        {
            mClipEvents.Add(new ClipEvent { parameter = parameter, time = time, target = target });
        }

        private void Play(string parameter)
        {
            foreach (ClipEvent e in mClipEvents)
            {
                if (e.parameter == parameter)
                    EngineHost.AddAnimationEvent(this, e.time, e.function, e.target);
            }
        }

        public void SetBool(string name, bool value) { mParameters[name] = value; if (value) Play(name); }
        /// <summary>
        /// Each call queues the clip's events again, and the trigger stays true in the parameters,
        /// unlike Unity, which resets a trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { mParameters[name] = true; Play(name); }
    }

    public class Cloth : Component
    {
        public ClothSphereColliderPair[] sphereColliders { get; set; } = new ClothSphereColliderPair[0];
    }

    public struct ClothSphereColliderPair
    {
        public SphereCollider first { get; set; }
        public SphereCollider second { get; set; }

        public ClothSphereColliderPair(SphereCollider a) : this(a, null) { }

        public ClothSphereColliderPair(SphereCollider a, SphereCollider b)
        {
            first = a;
            second = b;
        }
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmitting = 1,
    }

    public enum ParticleSystemGradientMode
    {
        Color,
        Gradient,
        TwoGradients = 3,
    }

    /// <summary>The modules are views on the system, so setting a copy's property works, as in Unity.</summary>
    public class ParticleSystem : Component
    {
        [NonSerialized] private bool mPlaying;
        private MinMaxGradient mStartColor = new MinMaxGradient(Color.white);
        private MinMaxCurve mStartLifetime = 5f;
        private MinMaxCurve mStartSpeed = 5f;
        private MinMaxCurve mRateOverTime = 10f;
        private Vector3 mShapePosition;
        private Vector3 mShapeScale = Vector3.one;
        private MinMaxGradient mColorOverLifetime = new MinMaxGradient(Color.white);
        private MinMaxCurve mWidthOverTrail = 1f;
        private MinMaxGradient mColorOverTrail = new MinMaxGradient(Color.white);

        public void Play() { Play(true); }
        public void Play(bool withChildren) { SetPlaying(true, withChildren); }
        /// <summary>
        /// stopBehavior is ignored because no particles exist in this stub; in Unity,
        /// StopEmittingAndClear also removes live particles, while StopEmitting lets them finish.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { SetPlaying(false, withChildren); }

        private void SetPlaying(bool playing, bool withChildren)
        {
            if (!withChildren)
            {
                mPlaying = playing;
                return;
            }
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                system.mPlaying = playing;
            }
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }
        public TrailModule trails { get { return new TrailModule(this); } }

        public struct MainModule
        {
            private readonly ParticleSystem mSystem;
            internal MainModule(ParticleSystem system) { mSystem = system; }
            public MinMaxGradient startColor { get { return mSystem.mStartColor; } set { mSystem.mStartColor = value; } }
            public MinMaxCurve startLifetime { get { return mSystem.mStartLifetime; } set { mSystem.mStartLifetime = value; } }
            public MinMaxCurve startSpeed { get { return mSystem.mStartSpeed; } set { mSystem.mStartSpeed = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem mSystem;
            internal EmissionModule(ParticleSystem system) { mSystem = system; }
            public MinMaxCurve rateOverTime { get { return mSystem.mRateOverTime; } set { mSystem.mRateOverTime = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem mSystem;
            internal ShapeModule(ParticleSystem system) { mSystem = system; }
            public Vector3 position { get { return mSystem.mShapePosition; } set { mSystem.mShapePosition = value; } }
            public Vector3 scale { get { return mSystem.mShapeScale; } set { mSystem.mShapeScale = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem mSystem;
            internal ColorOverLifetimeModule(ParticleSystem system) { mSystem = system; }
            public MinMaxGradient color { get { return mSystem.mColorOverLifetime; } set { mSystem.mColorOverLifetime = value; } }
        }

        public struct TrailModule
        {
            private readonly ParticleSystem mSystem;
            internal TrailModule(ParticleSystem system) { mSystem = system; }
            public MinMaxCurve widthOverTrail { get { return mSystem.mWidthOverTrail; } set { mSystem.mWidthOverTrail = value; } }
            public MinMaxGradient colorOverTrail { get { return mSystem.mColorOverTrail; } set { mSystem.mColorOverTrail = value; } }
        }

        [Serializable]
        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color colorMin;
            public Color colorMax;
            public Gradient gradientMin;
            public Gradient gradientMax;

            public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; colorMin = colorMax = color; }
            public MinMaxGradient(Gradient gradient) : this() { mode = ParticleSystemGradientMode.Gradient; gradientMin = gradientMax = gradient; }
            public MinMaxGradient(Gradient min, Gradient max) : this() { mode = ParticleSystemGradientMode.TwoGradients; gradientMin = min; gradientMax = max; }
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>
    /// No sound: plays, stops and the muting of a playing source are printed as "[Audio] ..." lines;
    /// isPlaying is true from Play until Stop.
    /// </summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized] private bool mPlaying;
        [NonSerialized] private bool mAwoken;
        [NonSerialized] private bool mMute;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute
        {
            get { return mMute; }
            set
            {
                if (mPlaying && mMute != value)
                    Console.WriteLine("[Audio] " + name + (value ? " muted " : " unmuted ") + (clip != null ? clip.name : "(no clip)"));
                mMute = value;
            }
        }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return mPlaying; } }

        /// <summary>
        /// isPlaying stays true even after a non-looping clip would have ended, unlike Unity, which
        /// clears it when playback finishes.
        /// </summary>
        public void Play()
        {
            mPlaying = true;
            Report("play", clip, volume);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Report("play one shot", clip, volume * volumeScale); }
        public void Stop()
        {
            mPlaying = false;
            Report("stop", clip, volume);
        }

        /// <summary>Called by EngineHost when its object is first active: plays its clip if playOnAwake, as the engine does.</summary>
        internal void Wake()
        {
            if (mAwoken)
                return;
            mAwoken = true;
            if (playOnAwake && enabled && clip != null)
                Play();
        }

        private void Report(string what, AudioClip played, float level)
        {
            bool silent = mute || level <= 0f || AudioListener.volume <= 0f;
            Console.WriteLine("[Audio] " + name + " " + what + " " + (played != null ? played.name : "(no clip)") + (silent ? " (silent)" : ""));
        }
    }
}
