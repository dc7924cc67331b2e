// Stand-in for UnityEngine.UI.Text: the string it shows.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
