// Stand-in for the Unity engine's UI: texts, images and input fields hold what is set on them.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

// The game names this namespace but uses nothing in it.
namespace UnityEngine.Events { }
