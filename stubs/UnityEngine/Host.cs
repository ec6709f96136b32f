// Stand-in for the Unity engine: то, что делает плеер Unity (не API Unity) - кадр, ввод, ресурсы, загрузка сцены.
// Этим пользуются пример (example/) и тесты.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static string levelToLoad;     // уровень, который запросил Application.LoadLevel

        // что сообщает устройство ввода в следующем кадре
        public static void SetInput(Touch[] touches, KeyCode keyDown = KeyCode.None, KeyCode keyUp = KeyCode.None)
        {
            Input.current = touches ?? new Touch[0];
            Input.keyDown = keyDown;
            Input.keyUp = keyUp;
        }

        // ассет (префаб или ресурс): вне сцены, не обновляется и не выгружается
        public static T Asset<T>(T asset, string resourcePath = null) where T : Object
        {
            if (asset is GameObject go) MakeAsset(go.transform);
            if (resourcePath != null) Resources.assets[resourcePath] = asset;
            return asset;
        }

        static void MakeAsset(Transform t)
        {
            sceneObjects.Remove(t.gameObject);
            foreach (Transform child in t.children) MakeAsset(child);
        }

        // один кадр: Awake, Start, FixedUpdate, Update, LateUpdate, затем Destroy и выгрузка сцены;
        // возвращает уровень, который запросил Application.LoadLevel (его сцену строит хост), или null
        public static string Frame()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour b in Behaviours())
                    if (!b.awoken)
                    {
                        b.awoken = again = true;
                        Send(b, "Awake");
                    }
            }
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.enabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // This stub calls FixedUpdate exactly once per Frame. Unity runs it zero or more times
            // per rendered frame, depending on elapsed time.
            foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
                foreach (MonoBehaviour b in Behaviours())
                    if (b.started && b.enabled) Send(b, message);

            string level = levelToLoad;
            levelToLoad = null;
            if (level != null)
                foreach (GameObject go in sceneObjects)
                    if (go.transform.parent == null && !go.keepOnLoad) destroyQueue.Add(go);
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o is GameObject go) DestroyGameObject(go);
                else if (!ReferenceEquals(o, null)) DestroyComponent((Component)o);
            }
            // Input is cleared after every frame, so a held touch must be set again before each
            // frame.
            SetInput(null);
            return level;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in sceneObjects.ToArray())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            // With DoNotWrapExceptions, a script exception leaves Frame and stops the rest of the
            // frame. Unity instead logs the exception and keeps calling the other scripts.
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.transform.parentT?.children.Remove(go.transform);
            go.destroyed = true;
            sceneObjects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b && b.awoken)
            {
                if (b.enabled) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }
    }
}
