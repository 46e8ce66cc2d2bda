// Stand-in for the Unity engine's scene and player loop. The host builds the objects, loads the
// scene (Awake and OnEnable for each active behaviour in the order added, then Start for each) and
// steps frames: fixed updates every Time.fixedDeltaTime of game time, each followed by the
// coroutines waiting on WaitForFixedUpdate, then Update, then the coroutines waiting on null or on
// WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Unlike Unity, where Scene is a struct handle, this is a class that owns its objects and runs
    /// the player loop itself, and creating one makes it the active scene.
    /// </summary>
    public sealed class Scene
    {
        /// <summary>The scene objects register in; a new scene also resets time and input.</summary>
        public static Scene active { get; private set; }

        /// <summary>What the player would hear or be told: sounds and notifications.</summary>
        public static TextWriter output = Console.Out;

        /// <summary>Exceptions thrown by scripts and messages nobody received, as Unity logs them.</summary>
        public readonly List<string> errors = new List<string>();

        private readonly List<GameObject> objects = new List<GameObject>();
        private readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private readonly List<Coroutine> coroutines = new List<Coroutine>();
        private bool loaded;
        private float fixedTime;
        private int frameCount;
        private double clock;

        public Scene()
        {
            active = this;
            Time.Reset();
            Input.Reset();
            Camera.Reset();
            Application.quitRequested = false;
        }

        public IReadOnlyList<GameObject> gameObjects
        {
            get { return objects; }
        }

        internal void Register(GameObject gameObject)
        {
            objects.Add(gameObject);
        }

        internal void Track(Component component)
        {
            if (component is MonoBehaviour behaviour)
                behaviours.Add(behaviour);
        }

        internal void ComponentAdded(Component component)
        {
            Track(component);
            if (loaded && component is MonoBehaviour behaviour && behaviour.gameObject.activeInHierarchy)
                Enable(behaviour);
        }

        internal Camera FindCamera()
        {
            return objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        }

        public void Load()
        {
            loaded = true;
            foreach (MonoBehaviour behaviour in behaviours.ToList())
                if (behaviour.gameObject.activeInHierarchy)
                    Enable(behaviour);
            RunStarts();
        }

        private void Enable(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled)
                Call(behaviour, "OnEnable");
        }

        internal void ActivationChanged(List<GameObject> before, List<GameObject> after)
        {
            if (!loaded)
                return;
            foreach (GameObject gone in before.Except(after))
            {
                foreach (MonoBehaviour behaviour in gone.components.OfType<MonoBehaviour>().ToList())
                {
                    foreach (Coroutine coroutine in coroutines.Where(c => c.owner == behaviour))
                        coroutine.done = true;
                    if (behaviour.awoken && behaviour.enabled)
                        Call(behaviour, "OnDisable");
                }
            }
            foreach (GameObject come in after.Except(before))
                foreach (MonoBehaviour behaviour in come.components.OfType<MonoBehaviour>().ToList())
                    Enable(behaviour);
        }

        internal void EnabledChanged(MonoBehaviour behaviour)
        {
            if (!loaded)
                return;
            if (behaviour.enabled)
                Enable(behaviour);
            else
                Call(behaviour, "OnDisable");
        }

        private static bool Running(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private void RunStarts()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                if (behaviour.started || !behaviour.awoken || !Running(behaviour))
                    continue;
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        /// <summary>One frame of realSeconds, scaled by Time.timeScale into game time.</summary>
        public void Frame(float realSeconds)
        {
            float step = realSeconds * Time.timeScale;
            frameCount++;
            RunStarts();
            fixedTime += step;
            // Unlike Unity, which caps the game time one frame can add with Time.maximumDeltaTime,
            // this loop runs every fixed step the accumulated time allows, however long the frame
            // was.
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                // Time.time still holds the previous frame's value during these calls, whereas
                // Unity reports Time.fixedTime inside FixedUpdate.
                Each("FixedUpdate");
                Resume(c => c.waiting is WaitForFixedUpdate);
            }
            Time.deltaTime = step;
            clock += step;
            Time.time = (float)clock;
            RunStarts();
            Each("Update");
            Resume(c => c.frame < frameCount && !(c.waiting is WaitForFixedUpdate)
                && (!(c.waiting is WaitForSeconds) || clock >= c.resumeAt - 1e-4)
                && !(c.waiting is Coroutine inner && !inner.done));
            Input.EndFrame();
        }

        private void Each(string method)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
                if (behaviour.started && Running(behaviour))
                    Call(behaviour, method);
        }

        internal void StartCoroutine(Coroutine coroutine)
        {
            coroutines.Add(coroutine);
            Step(coroutine);
        }

        private void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => !c.done && ready(c)).ToList())
                if (!coroutine.done)
                    Step(coroutine);
            coroutines.RemoveAll(c => c.done);
        }

        private void Step(Coroutine coroutine)
        {
            bool more = false;
            Invoke(() => more = coroutine.routine.MoveNext());
            if (!more)
            {
                coroutine.done = true;
                return;
            }
            coroutine.waiting = coroutine.routine.Current;
            coroutine.frame = frameCount;
            if (coroutine.waiting is WaitForSeconds wait)
                coroutine.resumeAt = clock + wait.seconds;
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = Lifecycle.Find(behaviour.GetType(), method);
            if (info == null)
                return;
            object result = null;
            Invoke(() => result = info.Invoke(behaviour, null));
            if (result is IEnumerator routine)
                behaviour.StartCoroutine(routine);
        }

        /// <summary>Runs script code; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
        }
    }
}
