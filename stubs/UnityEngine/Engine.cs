// Stand-in for the Unity engine, not the engine itself: the frame loop, the scenes of the build
// settings, coroutines, the physics step and trigger calls. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        internal static string pendingScene;
        internal static bool quit;
        static string firstScene;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
        }

        /// <summary>
        /// Adds a scene to the build settings; the first one added is loaded by Run.
        /// </summary>
        public static void Register(string sceneName, Action build)
        {
            firstScene ??= sceneName;
            scenes[sceneName] = build;
        }

        /// <summary>
        /// A prefab object: it is kept out of the scene and gets no calls.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>
        /// True while a coroutine is still running.
        /// </summary>
        public static bool Busy => routines.Count > 0;

        /// <summary>
        /// Loads the first scene and runs frames until Application.Quit, with the player's turn
        /// before each frame.
        /// </summary>
        public static void Run(Action player)
        {
            quit = false;
            Load(firstScene);
            while (!quit)
            {
                player();
                Step();
            }
        }

        public static void Load(string sceneName)
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
            }
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            contacts.Clear();
            scenes[sceneName]();
        }

        public static void Step()
        {
            frame++;
            // Each frame advances time by fixedDeltaTime times timeScale and runs FixedUpdate
            // exactly once, so game time is tied to frames. Unity measures real frame time and may
            // run FixedUpdate zero or several times in one frame.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Awake(behaviour);
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            if (Time.timeScale > 0f)
            {
                ForEachLive(behaviours, "FixedUpdate");
                Physics();
            }
            ForEachLive(behaviours, "Update");
            foreach (Routine routine in routines.ToList())
            {
                // Here only a destroyed owner ends a coroutine. Unity also stops a behaviour's
                // coroutines when its object is deactivated.
                if (!routine.owner)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frame && !(routine.body.Current is WWW web && !web.isDone))
                {
                    Advance(routine);
                }
            }
            foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(due);
                due.obj.destroyed = true;
                if (due.obj is GameObject gameObject)
                {
                    objects.Remove(gameObject);
                }
            }
            if (pendingScene != null)
            {
                string sceneName = pendingScene;
                pendingScene = null;
                Load(sceneName);
            }
            Input.keysDown.Clear();
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine routine)
        {
            routine.frame = frame;
            try
            {
                if (routine.body.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            routines.Remove(routine);
        }

        static void ForEachLive(MonoBehaviour[] behaviours, string method)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour && behaviour.gameObject.activeSelf)
                {
                    Call(behaviour, method);
                }
            }
        }

        static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>
        /// Gravity and forces change each body's velocity and velocity moves it; then overlaps
        /// that involve a trigger start and end trigger calls on both objects.
        /// </summary>
        static void Physics()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity += (new Vector2(0f, -9.81f * body.gravityScale) + body.force * (1f / body.mass)) * Time.fixedDeltaTime;
                body.force = new Vector2();
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            }
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any overlapping pair that includes a trigger gets trigger calls without
                    // needing a Rigidbody2D, and two solid colliders pass through each other.
                    // Unity needs a Rigidbody2D on one of the pair for trigger calls and pushes
                    // solid colliders apart.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in touching.Except(contacts))
            {
                Trigger(a, b, "OnTriggerEnter2D");
            }
            foreach (var (a, b) in contacts.Except(touching))
            {
                Trigger(a, b, "OnTriggerExit2D");
            }
            contacts = touching;
        }

        static void Trigger(Collider2D a, Collider2D b, string method)
        {
            if (a && b && a.gameObject.activeSelf && b.gameObject.activeSelf)
            {
                Tell(a, b, method);
                Tell(b, a, method);
            }
        }

        static void Tell(Collider2D own, Collider2D other, string method)
        {
            foreach (MonoBehaviour behaviour in own.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, method, other);
            }
        }
    }
}
