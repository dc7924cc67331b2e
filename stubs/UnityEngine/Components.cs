// Stand-in for Unity's built-in components that only hold values here (no rendering): Renderer, SpriteRenderer,
// MeshRenderer, LineRenderer, TextMesh, MaterialPropertyBlock, Camera; and Animator and AudioSource, which
// record what they were told.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Unlike Unity, material here is a separate default material, not a per-renderer copy of
        /// sharedMaterial.
        /// </summary>
        public Material material = new Material();
        public Material sharedMaterial;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        [System.NonSerialized] internal MaterialPropertyBlock block = new MaterialPropertyBlock();   // 运行时设置，Instantiate 不复制
        /// <summary>
        /// Keeps the given block itself, so later changes to it take effect; Unity copies the
        /// block's values instead.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties) { block = properties; }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.CopyFrom(block); }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        public float startWidth, endWidth;
        public int positionCount;
        public readonly List<Vector3> positions = new List<Vector3>();
        /// <summary>
        /// Grows the list to fit and ignores positionCount, whereas Unity rejects an index at or
        /// past positionCount.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index) positions.Add(Vector3.zero);
            positions[index] = position;
        }
    }
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal void CopyFrom(MaterialPropertyBlock other) { values.Clear(); foreach (var p in other.values) values[p.Key] = p.Value; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) { return values.TryGetValue(name, out var v) ? (float)v : 0f; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main
        {
            get
            {
                foreach (var g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        // 正交相机：视口高度为 2*orthographicSize 个世界单位
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float unit = Screen.height / (2f * orthographicSize);
            var p = transform.position;
            return new Vector3((position.x - p.x) * unit + Screen.width / 2f, (position.y - p.y) * unit + Screen.height / 2f, position.z - p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = Screen.height / (2f * orthographicSize);
            var p = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / unit + p.x, (position.y - Screen.height / 2f) / unit + p.y, position.z + p.z);
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state;
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>
        /// Triggers pile up in a list and no transition ever consumes them, unlike Unity.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) ? (float)v : 0f; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public readonly List<string> played = new List<string>();
        public void Play() { isPlaying = clip != null; if (clip != null) played.Add(clip.name); }
        /// <summary>
        /// The delay is ignored and the clip starts at once.
        /// </summary>
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip c) { if (c != null) played.Add(c.name); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
}
