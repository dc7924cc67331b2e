// Stand-in for UnityEngine.UI.Graphic, the base of the drawn UI components (Text, Image, RawImage): its color.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }
}
