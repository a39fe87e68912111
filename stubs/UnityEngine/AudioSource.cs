// Stand-in for the Unity engine, not Unity's code: a sound that only counts how often it was played.
namespace UnityEngine
{
    public class AudioSource
    {
        public int playCount;

        public void Play()
        {
            playCount++;
        }
    }
}
