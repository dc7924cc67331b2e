// Stand-in for UnityEngine.EventSystems.EventSystem: `current` is the EventSystem last enabled, and RaycastAll
// reports what a pointer would hit. There is no layout here, so the pointer is over every active, enabled UI
// Graphic whose CanvasGroups block raycasts.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var g in FindObjectsOfType<Graphic>())
                if (g && g.isActiveAndEnabled && CanvasGroup.Allows(g.transform, raycast: true))
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
        }
    }
}
