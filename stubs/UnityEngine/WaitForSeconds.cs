// Stand-in for the Unity engine, not Unity's code: a coroutine that yields this resumes once the
// given seconds of game time have passed.
namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
