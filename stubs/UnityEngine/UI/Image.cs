// Stand-in for UnityEngine.UI.Image: its sprite and fill amount (0..1).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        // Unity sizes the RectTransform to the sprite's pixels; the placeholder sprites have no size.
        public void SetNativeSize() { }
    }
}
