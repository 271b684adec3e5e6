// Stand-in for the Unity engine's frame loop: Awake, Start, FixedUpdate, Update, coroutines and
// OnGUI, called on the scripts by name as the engine does, and the end-of-frame destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame { }

    /// <summary>
    /// Objects made while the scene loads come to life together on Load, as a scene's objects do,
    /// after their fields are set; later ones come to life as soon as they are active. An object
    /// under an inactive parent, such as a prefab, does not come to life until it is copied.
    /// </summary>
    public static class EngineLoop
    {
        class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public float ResumeAt;
            public int Frame;
        }

        static bool loading = true;
        static readonly List<GameObject> created = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();

        /// <summary>Exceptions thrown by the scripts, which the loop prints and survives.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Empties the scene and starts loading a new one.</summary>
        public static void Reset()
        {
            loading = true;
            created.Clear();
            routines.Clear();
            live.Clear();
            destroyQueue.Clear();
            Errors.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.Reset();
            GUI.labels.Clear();
            Social.Reset();
            Steamworks.SteamInterface.Stats.Reset();
        }

        public static void Load()
        {
            loading = false;
            foreach (GameObject gameObject in created)
                Wake(gameObject);
            created.Clear();
        }

        internal static void Created(GameObject gameObject)
        {
            if (loading)
                created.Add(gameObject);
        }

        internal static void Wake(GameObject gameObject)
        {
            if (loading || !gameObject.activeInHierarchy)
                return;
            foreach (Component component in gameObject.components.ToList())
            {
                if (component.awake)
                    continue;
                component.awake = true;
                live.Add(component);
                // No OnEnable follows Awake here, and the loop never sends OnEnable, OnDisable or
                // OnDestroy, all of which Unity sends.
                Send(component, "Awake");
                if (component is AudioSource source && source.playOnAwake)
                    source.Play();
            }
            foreach (Transform child in gameObject.transform)
                Wake(child.gameObject);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;

            foreach (MonoBehaviour behaviour in Running())
            {
                if (behaviour.started)
                    continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Running())
                Send(behaviour, "FixedUpdate");
            foreach (MonoBehaviour behaviour in Running())
                Send(behaviour, "Update");

            foreach (Routine routine in routines.ToList())
            {
                if (!routine.Owner.gameObject.activeInHierarchy || !live.Contains(routine.Owner))
                    routines.Remove(routine);
                else if (routine.Frame != Time.frameCount && Time.time >= routine.ResumeAt)
                    Step(routine);
            }

            GUI.labels.Clear();
            // OnGUI is sent once per frame here, while Unity sends it at least twice a frame, for
            // layout and repaint, plus once per input event.
            foreach (MonoBehaviour behaviour in Running())
                Send(behaviour, "OnGUI");

            foreach (Object obj in destroyQueue.ToList())
                Remove(obj);
            destroyQueue.Clear();
            Input.EndFrame();
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Body = body, Frame = Time.frameCount };
            routines.Add(routine);
            Step(routine);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            return method;
        }

        static void Step(Routine routine)
        {
            try
            {
                if (!routine.Body.MoveNext())
                {
                    routines.Remove(routine);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(routine);
                Report(e);
                return;
            }
            // Only WaitForSeconds delays a routine here, and any other yielded value,
            // WaitForEndOfFrame included, resumes it on the next frame; Unity resumes after
            // WaitForEndOfFrame later in the same frame.
            routine.ResumeAt = routine.Body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        static List<MonoBehaviour> Running()
        {
            return live.OfType<MonoBehaviour>().Where(Runs).ToList();
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void Send(Component component, string message)
        {
            if (!(component is MonoBehaviour))
                return;
            MethodInfo method = Method(component.GetType(), message);
            if (method == null || !Runs((MonoBehaviour)component) && message != "Awake")
                return;
            try
            {
                method.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        static void Remove(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                RemoveTree(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                live.Remove(component);
            }
        }

        static void RemoveTree(GameObject gameObject)
        {
            gameObject.destroyed = true;
            live.RemoveAll(c => c.gameObject == gameObject);
            foreach (Transform child in gameObject.transform)
                RemoveTree(child.gameObject);
        }
    }
}
