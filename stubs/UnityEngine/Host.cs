// A stand-in of the Unity engine, written from what src/ calls: the host's side, Unity's player. It holds the build
// list of scenes, the keys held, the frame loop with its coroutines, and the screen that the last frame was drawn to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private const double Tolerance = 1e-4;

        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static readonly RenderTexture Screen = new RenderTexture();
        internal static readonly List<GameObject> World = new List<GameObject>();
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        internal static int ActiveScene = -1;
        internal static int? SceneToLoad = 0;
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<(Object target, double time)> _destroys = new List<(Object, double)>();
        private static int _frame;

        private static double Clock => _frame * (double)Time.deltaTime;

        public static void Reset()
        {
            foreach (var gameObject in World.ToList())
            {
                DestroyNow(gameObject);
            }

            _coroutines.Clear();
            _destroys.Clear();
            Held.Clear();
            Down.Clear();
            _frame = 0;
            ActiveScene = -1;
            SceneToLoad = 0;
        }

        public static void Hold(params KeyCode[] keys)
        {
            foreach (var key in keys.Where(Held.Add))
            {
                Down.Add(key);
            }
        }

        public static void Release()
        {
            Held.Clear();
        }

        public static void Step(int frames = 1)
        {
            for (var i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static GameObject Prefab(GameObject prefab)
        {
            World.Remove(prefab);
            foreach (var child in prefab.transform.children)
            {
                Prefab(child.gameObject);
            }

            return prefab;
        }

        public static T Set<T>(this T target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, value);
            return target;
        }

        internal static IEnumerable<GameObject> Live() => World.Where(gameObject => gameObject.activeInHierarchy);

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = owner, Routine = routine };
            _coroutines.Add(coroutine);
            Resume(coroutine);
        }

        internal static void DestroyLater(Object target, float seconds)
        {
            _destroys.Add((target, Clock + seconds));
        }

        private static void Frame()
        {
            if (SceneToLoad is int scene)
            {
                SceneToLoad = null;
                foreach (var gameObject in World.Where(root => root.transform.parent == null && !root._kept).ToList())
                {
                    DestroyNow(gameObject);
                }

                ActiveScene = scene;
                Scenes[scene]();
            }

            _frame++;
            // Awake runs on the first frame after the behaviour is added, unlike Unity, which
            // calls Awake at once inside AddComponent or Instantiate.
            Call("Awake", behaviour => !behaviour._awoken, behaviour => behaviour._awoken = true);
            Call("Start", behaviour => behaviour._awoken && !behaviour._started, behaviour => behaviour._started = true);
            Call("FixedUpdate");
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position += (Vector3)body.velocity * Time.deltaTime;
            }

            Call("Update");
            ResumeAll(coroutine => !coroutine.AtEndOfFrame && coroutine.WakeTime <= Clock + Tolerance);
            Call("LateUpdate");
            Screen.drawnWith = null;
            // OnRenderImage is called on every active behaviour that declares it, unlike Unity,
            // which calls it only on scripts attached to a camera.
            Call("OnRenderImage", null, null, new RenderTexture(), Screen);
            ResumeAll(coroutine => coroutine.AtEndOfFrame);
            // Destroy takes effect at the end of the frame, after rendering, unlike Unity, which
            // finishes it after the Update loop and before rendering.
            foreach (var due in _destroys.Where(destroy => destroy.time <= Clock + Tolerance).ToList())
            {
                _destroys.Remove(due);
                DestroyNow(due.target);
            }

            Down.Clear();
        }

        private static void Call(string method, Func<MonoBehaviour, bool> isDue = null,
            Action<MonoBehaviour> mark = null, params object[] arguments)
        {
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour._destroyed || !behaviour.gameObject.activeInHierarchy ||
                    !(isDue?.Invoke(behaviour) ?? behaviour._started))
                {
                    continue;
                }

                mark?.Invoke(behaviour);
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(behaviour, arguments);
            }
        }

        private static void ResumeAll(Func<Coroutine, bool> isDue)
        {
            foreach (var coroutine in _coroutines.Where(isDue).ToList())
            {
                Resume(coroutine);
            }
        }

        private static void Resume(Coroutine coroutine)
        {
            // A coroutine stops only when its owner is destroyed, unlike Unity, which also stops
            // it when the owner's game object is deactivated.
            if (coroutine.Owner == null || !coroutine.Routine.MoveNext())
            {
                _coroutines.Remove(coroutine);
                return;
            }

            coroutine.AtEndOfFrame = coroutine.Routine.Current is WaitForEndOfFrame;
            coroutine.WakeTime = Clock + ((coroutine.Routine.Current as WaitForSeconds)?.Seconds ?? Time.deltaTime);
        }

        private static void DestroyNow(Object target)
        {
            if (target is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }

                gameObject.components.ForEach(component => component._destroyed = true);
                gameObject.transform.parent = null;
                World.Remove(gameObject);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            }

            target._destroyed = true;
        }

        private class Coroutine
        {
            public MonoBehaviour Owner;
            public IEnumerator Routine;
            public double WakeTime;
            public bool AtEndOfFrame;
        }
    }
}
