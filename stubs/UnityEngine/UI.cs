// stand-in for the Unity engine: the UI parts the scripts read and write, and the namespaces the
// scripts only name in their usings
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Serialization
{
    class Namespace { }
}

namespace UnityEngine.UIElements
{
    class Namespace { }
}
