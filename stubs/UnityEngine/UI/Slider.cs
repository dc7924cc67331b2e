// Stand-in for UnityEngine.UI.Slider: value, kept within minValue..maxValue (set like the inspector). When the
// value changes the fill resizes, so the UI components below the slider hear OnRectTransformDimensionsChange.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : UIBehaviour
    {
        [SerializeField] float m_MinValue, m_MaxValue = 1f;
        [SerializeField] float m_Value;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float v)
        {
            v = Mathf.Clamp(v, m_MinValue, m_MaxValue);
            if (v == m_Value) return;
            m_Value = v;
            foreach (var ui in GetComponentsInChildren<UIBehaviour>())
                if (ui.gameObject != gameObject) ui.OnRectTransformDimensionsChange();
        }
    }
}
