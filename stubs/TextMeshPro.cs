// Stand-in for TextMeshPro (TMPro): a text graphic.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;
    }
}
