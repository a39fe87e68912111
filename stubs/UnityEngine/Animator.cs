// Stand-in for the Unity engine, not Unity's code: an animator that only records the triggers set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator
    {
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }
}
