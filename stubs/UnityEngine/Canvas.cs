// Stand-in for UnityEngine.Canvas (its world camera) and UnityEngine.CanvasGroup (alpha, interactable,
// blocksRaycasts, which apply to everything below it, as in Unity).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }

        // Whether the enabled CanvasGroups on t and its parents let it be hit by the pointer (raycast) or be used.
        internal static bool Allows(Transform t, bool raycast)
        {
            for (; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !(raycast ? g.blocksRaycasts : g.interactable)) return false;
            return true;
        }
    }
}
