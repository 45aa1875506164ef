// Stand-in for the Unity engine's UI and audio namespaces: only what the scripts in src/ use.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Toggle : Component
    {
    }
}

namespace UnityEngine.Audio
{
}
