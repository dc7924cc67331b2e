// Stand-in for UnityEngine.UI.Button: onClick, fired by a pointer click (ExecuteEvents) while the button is active
// and enabled and no parent CanvasGroup forbids interaction.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : UIBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && CanvasGroup.Allows(transform, raycast: false)) onClick.Invoke();
        }
    }
}
