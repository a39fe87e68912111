// Stand-in for the Unity engine, not Unity's code: holds the one loaded scene and runs its frames,
// the part that Unity's player loop plays. The host (example/, tests/) builds the scene's objects,
// fills their fields, then calls Frame for each frame and Unload to clear the scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Repeat> repeats = new List<Repeat>();
        private static bool loaded;
        private static int frameCount;

        // Game time in seconds since the scene was loaded.
        private static double time;

        /// <summary>
        /// Runs one frame: on the first, Awake on every component of an active object; then Start on
        /// each enabled behaviour before its first Update, Update on every enabled behaviour of an
        /// active object, the coroutines that are due, and the due InvokeRepeating calls. Then game
        /// time advances by deltaTime and this frame's input is cleared.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            if (!loaded)
            {
                loaded = true;
                foreach (MonoBehaviour b in Behaviours())
                {
                    b.SendMessage("Awake");
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.enabled && !b.started)
                {
                    b.started = true;
                    b.SendMessage("Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.enabled && b.started)
                {
                    b.SendMessage("Update");
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!r.stopped && frameCount >= r.readyFrame && time >= r.readyTime)
                {
                    Step(r);
                }
            }
            foreach (Repeat r in repeats.ToArray())
            {
                if (time >= r.next)
                {
                    r.next += r.rate;
                    r.owner.SendMessage(r.methodName);
                }
            }
            time += deltaTime;
            frameCount++;
            Input.EndFrame();
        }

        /// <summary>Clears the scene, its coroutines, invokes, time and input, for the next scene.</summary>
        public static void Unload()
        {
            objects.Clear();
            routines.Clear();
            repeats.Clear();
            loaded = false;
            frameCount = 0;
            time = 0;
            Input.EndFrame();
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, body = routine };
            routines.Add(r);
            Step(r);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner).ToList())
            {
                r.stopped = true;
                routines.Remove(r);
            }
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string methodName, float delay, float rate)
        {
            repeats.Add(new Repeat { owner = owner, methodName = methodName, next = time + delay, rate = rate });
        }

        // Runs a coroutine to its next yield: null resumes it on the next frame, WaitForSeconds once
        // that much game time has passed.
        private static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.readyFrame = frameCount + 1;
            r.readyTime = r.body.Current is WaitForSeconds wait ? time + wait.seconds : time;
        }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool stopped;
            public int readyFrame;
            public double readyTime;
        }

        private class Repeat
        {
            public MonoBehaviour owner;
            public string methodName;
            public double next;
            public float rate;
        }
    }
}
