// Stand-in for the engine API: the frame loop (Runtime), coroutines and scenes, written for
// this project's scripts. Nothing is rendered or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int waitFrame;
        internal float waitTime;
        internal bool done;
    }

    public static class Runtime
    {
        /// <summary>
        /// Only these six messages are found and sent; Unity's other messages, such as OnEnable,
        /// LateUpdate, FixedUpdate and OnDestroy, never run under this stub.
        /// </summary>
        private sealed class Messages
        {
            public MethodInfo Awake;
            public MethodInfo Start;
            public MethodInfo Update;
            public MethodInfo OnTriggerEnter;
            public MethodInfo OnTriggerExit;
            public MethodInfo OnPostRender;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<int> loadedScenes = new List<int>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<int, int>> sceneQueue = new List<KeyValuePair<int, int>>();
        private static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
        private static readonly object[] noArgs = new object[0];
        private static int frame;
        private static int loadingScene = -1;
        internal static int activeScene = -1;

        public static bool QuitRequested { get; internal set; }

        public static IReadOnlyList<GameObject> Objects
        {
            get { return objects; }
        }

        public static IReadOnlyList<int> LoadedScenes
        {
            get { return loadedScenes; }
        }

        internal static int CurrentScene
        {
            get { return loadingScene >= 0 ? loadingScene : activeScene; }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
                MarkDestroyed(go);
            objects.Clear();
            loadedScenes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            sceneQueue.Clear();
            Triggers.Clear();
            loadingScene = -1;
            activeScene = -1;
            frame = 0;
            QuitRequested = false;
            Time.timeScale = 1f;
            Input.Clear();
            PlayerPrefs.Drop();
        }

        public static void Frame()
        {
            frame++;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour mb)
                            scripts.Add(mb);
                    }
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                // Awake waits for the next Frame call after a script is added, where Unity calls
                // it as soon as the component is added to an active object.
                if (!mb.awoken && mb.owner.activeInHierarchy)
                {
                    mb.awoken = true;
                    Send(mb, MessagesOf(mb.GetType()).Awake, noArgs);
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.awoken && !mb.started && mb.enabled && mb.owner.activeInHierarchy)
                {
                    mb.started = true;
                    if (Send(mb, MessagesOf(mb.GetType()).Start, noArgs) is IEnumerator routine)
                        StartCoroutine(mb, routine);
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                MethodInfo update = MessagesOf(mb.GetType()).Update;
                if (update != null && mb.started && mb.enabled && mb.owner.activeInHierarchy)
                    Send(mb, update, noArgs);
            }
            ResumeCoroutines();
            // Trigger messages come after Update and coroutines, where Unity sends them in its
            // physics step before Update.
            Triggers.Step();
            foreach (MonoBehaviour mb in scripts)
            {
                MethodInfo onPostRender = MessagesOf(mb.GetType()).OnPostRender;
                if (onPostRender == null || !mb.enabled || !mb.owner.activeInHierarchy)
                    continue;
                Camera cam = mb.owner.GetComponent<Camera>();
                if (!(cam is null) && cam.enabled)
                    Send(mb, onPostRender, noArgs);
            }
            DestroyQueued();
            LoadQueuedScenes();
            Input.EndFrame();
        }

        internal static bool HasTriggerMessage(Component c)
        {
            if (!(c is MonoBehaviour))
                return false;
            Messages m = MessagesOf(c.GetType());
            return m.OnTriggerEnter != null || m.OnTriggerExit != null;
        }

        internal static void SendTrigger(GameObject go, Collider other, bool enter)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    Messages m = MessagesOf(c.GetType());
                    MethodInfo method = enter ? m.OnTriggerEnter : m.OnTriggerExit;
                    if (method != null)
                        Send(c, method, new object[] { other });
                }
            }
        }

        private static Messages MessagesOf(Type type)
        {
            if (messages.TryGetValue(type, out Messages m))
                return m;
            m = new Messages();
            m.Awake = FindMessage(type, "Awake", Type.EmptyTypes);
            m.Start = FindMessage(type, "Start", Type.EmptyTypes);
            m.Update = FindMessage(type, "Update", Type.EmptyTypes);
            m.OnTriggerEnter = FindMessage(type, "OnTriggerEnter", new[] { typeof(Collider) });
            m.OnTriggerExit = FindMessage(type, "OnTriggerExit", new[] { typeof(Collider) });
            m.OnPostRender = FindMessage(type, "OnPostRender", Type.EmptyTypes);
            messages[type] = m;
            return m;
        }

        private static MethodInfo FindMessage(Type type, string name, Type[] parameters)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, parameters, null);
                if (method != null)
                    return method;
            }
            return null;
        }

        private static object Send(Component target, MethodInfo method, object[] args)
        {
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Only the exception's type and message are printed, without the stack trace Unity
                // logs.
                Report(e.InnerException);
                return null;
            }
        }

        // Printed as the engine's console shows a script's exception; the frame goes on.
        private static void Report(Exception e)
        {
            Console.Out.WriteLine(e.GetType().Name + ": " + e.Message);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.root = routine;
            co.stack.Push(routine);
            coroutines.Add(co);
            Run(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && ReferenceEquals(co.root, routine))
                    co.done = true;
            }
        }

        // Runs the coroutine until it waits or ends; a yielded IEnumerator runs nested first.
        private static void Run(Coroutine co)
        {
            while (!co.done)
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
                    co.done = true;
                    return;
                }
                if (co.done)
                    return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                        co.done = true;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                // A yielded AsyncOperation resumes the coroutine at once, before the queued scene
                // change is done at the end of this frame; Unity waits until the operation
                // completes.
                if (yielded is AsyncOperation)
                    continue;
                // Any other value, including a Coroutine, waits one frame; Unity would wait for a
                // yielded Coroutine to finish.
                co.waitFrame = frame;
                co.waitTime = yielded is WaitForSeconds wait ? wait.seconds : 0f;
                return;
            }
        }

        private static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed || !co.owner.owner.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (co.waitFrame >= frame)
                    continue;
                if (co.waitTime > 0f)
                {
                    co.waitTime -= Time.deltaTime;
                    // A small allowance so that 60 steps of 1/60 s make one second.
                    if (co.waitTime > 1e-5f)
                        continue;
                }
                Run(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void QueueDestroy(Object obj)
        {
            destroyQueue.Add(obj);
        }

        private static void DestroyQueued()
        {
            if (destroyQueue.Count == 0)
                return;
            Object[] queued = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object obj in queued)
            {
                if (obj is GameObject go)
                {
                    Transform parent = go.transform.parentTransform;
                    if (!(parent is null))
                        parent.children.Remove(go.transform);
                    MarkDestroyed(go);
                }
                else if (obj is Component c)
                {
                    c.owner.components.Remove(c);
                    c.destroyed = true;
                }
            }
            objects.RemoveAll(go => go.destroyed);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.owner);
        }

        internal static void QueueScene(int buildIndex, int kind)
        {
            sceneQueue.Add(new KeyValuePair<int, int>(buildIndex, kind));
        }

        // kind: 0 single load, 1 additive load, 2 unload.
        private static void LoadQueuedScenes()
        {
            while (sceneQueue.Count > 0)
            {
                int index = sceneQueue[0].Key;
                int kind = sceneQueue[0].Value;
                sceneQueue.RemoveAt(0);
                if (kind == 2)
                {
                    foreach (GameObject go in objects)
                    {
                        if (go.sceneIndex == index)
                            MarkDestroyed(go);
                    }
                    objects.RemoveAll(go => go.destroyed);
                    loadedScenes.Remove(index);
                    if (activeScene == index)
                        activeScene = loadedScenes.Count > 0 ? loadedScenes[0] : -1;
                    continue;
                }
                if (kind == 0)
                {
                    foreach (GameObject go in objects)
                        MarkDestroyed(go);
                    objects.Clear();
                    coroutines.Clear();
                    loadedScenes.Clear();
                    activeScene = index;
                }
                loadedScenes.Add(index);
                loadingScene = index;
                try
                {
                    // Unity creates the scene's saved objects on a load; here nothing is built but
                    // what the sceneLoaded handlers make, which run with loadingScene set to the
                    // scene being loaded.
                    SceneManager.RaiseSceneLoaded(new Scene(index), kind == 0 ? LoadSceneMode.Single : LoadSceneMode.Additive);
                }
                finally
                {
                    loadingScene = -1;
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal Scene(int buildIndex)
        {
            this.buildIndex = buildIndex;
        }

        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Done at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Runtime.QueueScene(sceneBuildIndex, 0);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            Runtime.QueueScene(sceneBuildIndex, mode == LoadSceneMode.Single ? 0 : 1);
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            Runtime.QueueScene(sceneBuildIndex, 2);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene()
        {
            // Before any load this gives buildIndex -1, where Unity always has an active scene.
            return new Scene(Runtime.activeScene);
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}
