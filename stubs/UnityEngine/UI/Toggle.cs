// Stand-in for UnityEngine.UI.Toggle: isOn (on by default); changing it fires onValueChanged, and a pointer click
// switches it while the toggle is active and enabled and no parent CanvasGroup forbids interaction.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : UIBehaviour, IPointerClickHandler
    {
        [SerializeField] bool m_IsOn = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && CanvasGroup.Allows(transform, raycast: false)) isOn = !isOn;
        }
    }
}
