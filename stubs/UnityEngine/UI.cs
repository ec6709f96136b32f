// Stand-in for the Unity engine: заглушка UnityEngine.UI, только то, что вызывают скрипты игры (см. ../shared/unity-api.md).
namespace UnityEngine.UI
{
    public class Button : Behaviour { }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }
}
