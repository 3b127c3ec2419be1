// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.Events), TextMesh Pro (TMPro) and DOTween (DG.Tweening): plain data holders, nothing is laid out or drawn.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        /// <summary>
        /// Keeps the size, unlike Unity, which resizes to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    public class GridLayoutGroup : Behaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
    }
}

namespace DG.Tweening
{
    internal static class DOTweenStandIn { }
}
