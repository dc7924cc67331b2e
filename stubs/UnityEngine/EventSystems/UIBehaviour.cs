// Stand-in for UnityEngine.EventSystems.UIBehaviour, the base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        // Unity calls it when the RectTransform's size changes; here the Slider calls it on its children when its
        // value changes (the fill resizes).
        protected internal virtual void OnRectTransformDimensionsChange() { }
    }
}
