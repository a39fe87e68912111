// Stand-in for the Unity engine, not Unity's code: the members of MonoBehaviour that the game's
// scripts call. The scene and its frames are run by SceneManagement/SceneManager.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        public bool enabled = true;

        public GameObject gameObject { get; internal set; }

        internal bool started;

        /// <summary>
        /// Runs the coroutine at once up to its first yield; the scene resumes it on later frames.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            SceneManager.StartCoroutine(this, routine);
        }

        /// <summary>
        /// Stops every coroutine of this behaviour, the one that is calling included.
        /// </summary>
        public void StopAllCoroutines()
        {
            SceneManager.StopCoroutines(this);
        }

        /// <summary>
        /// Calls the method of that name after time seconds of game time, then every repeatRate seconds.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            SceneManager.InvokeRepeating(this, methodName, time, repeatRate);
        }

        /// <summary>
        /// The first component of type T on this object, then on its parents.
        /// </summary>
        public T GetComponentInParent<T>() where T : MonoBehaviour
        {
            for (GameObject go = gameObject; go != null; go = go.parent)
            {
                T found = go.components.OfType<T>().FirstOrDefault();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The components of type T on the scene's active objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : MonoBehaviour
        {
            return SceneManager.Behaviours().OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : MonoBehaviour
        {
            return SceneManager.Behaviours().OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls a message such as Awake, Start or Update by name, private or not, as Unity does.
        /// </summary>
        internal void SendMessage(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, null);
        }
    }
}
