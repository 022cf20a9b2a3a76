// Stand-in for UnityEngine.UI (Text, Image, RawImage, HorizontalLayoutGroup) and the empty UnityEngine.EventSystems namespace.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color { get; set; } = Color.white; }
    public class Text : Graphic { public string text { get; set; } = ""; }
    public class Image : Graphic { public Sprite sprite { get; set; } }
    public class RawImage : Graphic { public Texture texture { get; set; } }
    // Its presence makes the engine lay out the RectTransform children side by side by sizeDelta.x each frame.
    public class HorizontalLayoutGroup : Behaviour { }
}

namespace UnityEngine.EventSystems { internal class Unused { } }
