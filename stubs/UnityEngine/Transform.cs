// Stand-in for UnityEngine.Transform and RectTransform: the parent/child tree, Find("a/b"), world and local
// position, rotation (about z, with y flips), scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal void CopyFrom(Transform t)
        {
            parentT = t.parentT; children = t.children;
            localPosition = t.localPosition; localScale = t.localScale; localRotation = t.localRotation;
        }

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return parentT == null ? 0 : parentT.children.IndexOf(this); }
        public void SetAsLastSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Add(this); } }
        public void SetAsFirstSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Insert(0, this); } }
        /// <summary>
        /// Loops over a copy of the child list, so reparenting during a foreach does not change
        /// which children are visited, while Unity's enumerator reads the children by index as it
        /// goes.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            Engine.Reparent(this, p);
            // Only the world position is restored, whereas Unity with worldPositionStays also
            // keeps world rotation and scale.
            if (worldPositionStays) position = world;
            bool now = gameObject.activeInHierarchy;
            if (was != now) Engine.OnActiveChanged(gameObject, now);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform found = null;
                foreach (var c in t.children) if (c.name == part && !c.destroyed) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public Vector3 lossyScale
        {
            get
            {
                var s = localScale;
                for (var p = parentT; p != null; p = p.parentT) s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
                return s;
            }
        }
        public Vector3 TransformPoint(Vector3 local)
        {
            var v = localRotation * new Vector3(local.x * localScale.x, local.y * localScale.y, local.z * localScale.z) + localPosition;
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 world)
        {
            var v = parentT == null ? world : parentT.InverseTransformPoint(world);
            v = v - localPosition;
            v = Quaternion.Euler(-localRotation.eulerAngles) * v;
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }
        public Vector3 eulerAngles
        {
            // Adds the parent's Euler angles instead of composing rotations, which matches Unity
            // only when the rotations share one axis.
            get { var e = localRotation.eulerAngles; return parentT == null ? e : e + parentT.eulerAngles; }
            set { localRotation = Quaternion.Euler(parentT == null ? value : value - parentT.eulerAngles); }
        }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        /// <summary>
        /// Always world forward regardless of rotation, unlike Unity.
        /// </summary>
        public Vector3 forward => Vector3.forward;

        public void Translate(Vector3 translation) { position = position + rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.World ? translation : rotation * translation);
        }
        public void Rotate(Vector3 eulers) { localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    }

    public enum Space { World, Self }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// The same as localPosition, ignoring the anchors and pivot that Unity takes into account.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
        public enum Axis { Horizontal, Vertical }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }
}
