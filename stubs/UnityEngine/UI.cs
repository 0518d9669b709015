// Stand-in for the Unity engine API (not Unity itself): UI parts (Text, RawImage) and RectTransform.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }
}

namespace UnityEngine
{
    // A component of its own here, beside the object's Transform.
    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }
}
