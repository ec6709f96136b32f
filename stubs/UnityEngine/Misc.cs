// Stand-in for the Unity engine: заглушка движка Unity, только то, что вызывают скрипты игры (см. ../shared/unity-api.md).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// deltaTime here is fixed at 0.02 and ignores timeScale. In Unity it is the measured frame
        /// time scaled by timeScale, so it is 0 while paused.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale = 1;
    }

    public enum TouchPhase { Began, Moved, Ended }
    public enum KeyCode { None, Escape }
    public enum CursorLockMode { None, Locked }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
    }

    // то, что сообщает устройство ввода в этом кадре; задаёт хост (Host.SetInput)
    public static class Input
    {
        internal static Touch[] current = new Touch[0];
        internal static KeyCode keyDown, keyUp;

        public static Touch[] touches { get { return current; } }
        public static int touchCount { get { return current.Length; } }
        public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
        public static bool GetKeyUp(KeyCode key) { return key == keyUp; }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out Object o) ? o as T : null;
        }
    }

    public static class Application
    {
        // сцену строит хост (пример) после конца кадра: Host.levelToLoad
        public static void LoadLevel(string name) { Host.levelToLoad = name; }
    }

    // рисовать некуда
    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public class AudioClip : Object { }

    // звука нет: источник лишь записывает, что он играет
    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true, loop, mute;
        public float volume = 1, spatialBlend, minDistance = 1;
        public AudioClip clip;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() { played.Add(clip); }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // значения между ключами - линейно, за краями - крайний ключ
    public class AnimationCurve
    {
        readonly Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }
}
