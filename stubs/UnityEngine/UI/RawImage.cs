// Stand-in for UnityEngine.UI.RawImage: the part of its texture it shows (uvRect).
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }
}
