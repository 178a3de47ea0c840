// Stand-in for the Unity player loop, and the host's handle on it: scenes registered in build
// order, the frame loop on one 60 fps clock (Start, Update, Invoke, coroutines, tweens, animators,
// LateUpdate, 2D physics, Destroy, scene switches) and the output lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        public static Action<string> Output = Console.WriteLine;
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static double time;
        internal static int frameCount;
        internal static bool loading;
        internal static Scene activeScene;
        internal static AsyncOperation pendingLoad;

        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public double resumeAt;
            public int resumeFrame;
            public AsyncOperation waitFor;
        }

        public static void Print(string line)
        {
            Output(line);
        }

        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        public static void ClearScenes()
        {
            scenes.Clear();
        }

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                throw new ArgumentException("Scene '" + name + "' is not registered");
            }
            return index;
        }

        /// <summary>Every object in the scene, inactive ones too, for the host.</summary>
        public static List<GameObject> AllObjects()
        {
            return objects.ToList();
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            timers.Clear();
            routines.Clear();
            toDestroy.Clear();
            pendingLoad = null;
            quit = false;
            Input.Clear();
            DG.Tweening.TweenManager.Clear();
            Animator.playing.Clear();
            Physics2DWorld.Clear();
        }

        public static void LoadScene(string name)
        {
            LoadScene(SceneIndex(name));
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject g in objects.ToList())
            {
                if (g.transform.parent == null && !g.keep && !g.destroyed)
                {
                    DestroyNow(g);
                }
            }
            activeScene = new Scene(scenes[index].name, index);
            Print("scene: " + scenes[index].name);
            loading = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject g in objects.ToList())
            {
                if (g.activeInHierarchy)
                {
                    AwakeObject(g);
                }
            }
        }

        /// <summary>Takes an object built in a scene builder out of the scene, as a prefab.</summary>
        public static T MakePrefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                MakePrefab(child.gameObject);
            }
            return obj;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !quit; i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            frameCount++;
            time += FrameTime;
            Time.deltaTime = FrameTime;

            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    Call(mb, "Update");
                }
            }
            RunTimers();
            RunRoutines();
            DG.Tweening.TweenManager.Tick(FrameTime);
            Animator.TickAll();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    Call(mb, "LateUpdate");
                }
            }
            // Unity steps 2D physics in the fixed update before Update; this stub steps it once
            // per frame, after LateUpdate.
            Physics2DWorld.Step(FrameTime);
            foreach (Object o in toDestroy.ToList())
            {
                DestroyNow(o);
            }
            toDestroy.Clear();
            Input.EndFrame();
            if (pendingLoad != null && pendingLoad.allowSceneActivation)
            {
                AsyncOperation load = pendingLoad;
                pendingLoad = null;
                LoadScene(load.sceneIndex);
                load.isDone = true;
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToList())
            {
                if (g.activeInHierarchy)
                {
                    list.AddRange(g.components.OfType<MonoBehaviour>());
                }
            }
            return list;
        }

        internal static void AwakeTree(GameObject g)
        {
            if (loading || g.destroyed || !g.activeInHierarchy)
            {
                return;
            }
            AwakeObject(g);
            foreach (Transform child in g.transform.children.ToList())
            {
                AwakeTree(child.gameObject);
            }
        }

        static void AwakeObject(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                Awake(mb);
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (loading || mb.awoken || mb.destroyed || mb.gameObject.destroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            mb.awoken = true;
            // Unity follows Awake with OnEnable and sends OnDisable before OnDestroy; this stub
            // never sends OnEnable or OnDisable.
            Call(mb, "Awake");
        }

        /// <summary>Calls a message method by name, private ones too, as Unity does.</summary>
        internal static void Call(Component target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Print("error: " + e.InnerException);
            }
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>Sends a message to every behaviour of an object, as SendMessage does.</summary>
        public static void Send(GameObject g, string method, params object[] args)
        {
            // Unity's SendMessage by default logs an error when no behaviour has the method, and
            // it does not send to inactive objects; this stub stays silent and also sends to
            // inactive objects.
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.destroyed && mb.enabled)
                {
                    Call(mb, method, args);
                }
            }
        }

        internal static void AddTimer(MonoBehaviour owner, string method, float delay)
        {
            timers.Add(new Timer { owner = owner, method = method, due = time + delay });
        }

        internal static void CancelTimers(MonoBehaviour owner)
        {
            timers.RemoveAll(t => t.owner == owner);
        }

        static void RunTimers()
        {
            foreach (Timer t in timers.Where(t => t.due <= time + 1e-6).OrderBy(t => t.due).ToList())
            {
                if (!timers.Remove(t))
                {
                    continue;
                }
                Call(t.owner, t.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // Unity refuses to start a coroutine on an inactive object and logs an error; this
            // stub runs it up to its first yield anyway, and the next RunRoutines then drops it.
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        static void Advance(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Print("error: " + e);
                    break;
                }
                if (!moved)
                {
                    r.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.waitFor = y as AsyncOperation;
                r.resumeAt = y is WaitForSeconds w ? time + w.seconds : time;
                r.resumeFrame = frameCount + 1;
                return;
            }
            routines.Remove(r);
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (frameCount >= r.resumeFrame && time >= r.resumeAt - 1e-6 && (r.waitFor == null || r.waitFor.isDone))
                {
                    Advance(r);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return;
            }
            if (!toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in g.components.ToList())
                {
                    DestroyComponent(c);
                }
                g.transform.parentTransform?.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                Call(mb, "OnDestroy");
            }
            c.destroyed = true;
            timers.RemoveAll(t => t.owner == c);
        }
    }
}
