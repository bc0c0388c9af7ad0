using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What a scene file would hold, made in code: objects, their components and inspector values.
    /// Art is a blank placeholder.
    /// </summary>
    public static class Build
    {
        /// <summary>A scene object (or a prefab's child when the parent is a prefab).</summary>
        public static GameObject Object(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A UI object: its Transform is a RectTransform.</summary>
        public static GameObject UI(string name, Transform parent = null)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
                go.transform.SetParent(parent, false);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        public static T UI<T>(string name, Transform parent) where T : Component
        {
            return UI(name, parent).AddComponent<T>();
        }

        public static TextMeshProUGUI Label(string name, Transform parent, string text = "")
        {
            var label = UI<TextMeshProUGUI>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>A button named as the scene names it, wired to its handler as the scene file wires it.</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            var go = UI(name, parent);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            if (onClick != null)
                button.onClick.AddListener(onClick);
            return button;
        }

        public static Sprite Sprite(string name)
        {
            return Resources.Load<Sprite>(name);
        }

        public static AudioClip Clip(string name)
        {
            return Resources.Load<AudioClip>(name);
        }

        /// <summary>An audio source with its clip (or none), played by the code, not on awake.</summary>
        public static AudioSource Sound(GameObject go, string clip)
        {
            var source = go.AddComponent<AudioSource>();
            source.clip = clip != null ? Clip(clip) : null;
            source.playOnAwake = false;
            return source;
        }

        /// <summary>The root of a prefab asset: its objects wake only in their instances.</summary>
        public static GameObject Prefab(string name, bool ui = false)
        {
            var go = EngineHost.NewPrefab(name);
            if (ui)
                go.AddComponent<RectTransform>();
            return go;
        }

        /// <summary>What every scene holds: the main camera, a canvas and the event system.</summary>
        public static Canvas Basics(out Camera camera)
        {
            var cameraObject = Object("Main Camera");
            cameraObject.tag = "MainCamera";
            camera = cameraObject.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5f;

            Object("EventSystem").AddComponent<EventSystem>();

            var canvas = UI<Canvas>("Canvas", null);
            return canvas;
        }
    }
}
