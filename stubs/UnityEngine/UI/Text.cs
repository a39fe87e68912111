// Stand-in for the Unity engine, not Unity's code: a UI text; it only holds the string it shows.
namespace UnityEngine.UI
{
    public class Text
    {
        public string text = "";
    }
}
