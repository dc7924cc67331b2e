// Stand-in for Unity's 2D physics: Rigidbody2D (moved by its velocity each fixed step, in Engine.RunFrame),
// the 2D colliders, Collision2D, LayerMask, and Physics2D.Raycast tested against enabled colliders and tilemap
// cells on the mask's layers. Contacts are not simulated: the host delivers them with Engine.Contact.
using System;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public RigidbodyType2D bodyType;
        public bool simulated = true;
        public bool freezeRotation;
        public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Bounds bounds => Bounds2D();
        internal virtual Bounds Bounds2D() { return new Bounds { center = transform.position }; }
        internal virtual bool Hit(Vector2 origin, Vector2 dir, float distance, out float at)
        {
            at = 0;
            return false;
        }
        // 射线与圆的交点（circle 半径为 r）
        internal static bool HitCircle(Vector2 center, float r, Vector2 origin, Vector2 dir, float distance, out float at)
        {
            Vector2 m = origin - center;
            float b = m.x * dir.x + m.y * dir.y, c = m.x * m.x + m.y * m.y - r * r;
            at = 0;
            if (c <= 0) return true;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return false;
            at = -b - (float)Math.Sqrt(disc);
            return at <= distance;
        }
        // 射线与轴对齐矩形的交点
        internal static bool HitBox(Vector2 min, Vector2 max, Vector2 origin, Vector2 dir, float distance, out float at)
        {
            float tmin = 0, tmax = distance;
            at = 0;
            for (int i = 0; i < 2; i++)
            {
                float o = i == 0 ? origin.x : origin.y, d = i == 0 ? dir.x : dir.y;
                float lo = i == 0 ? min.x : min.y, hi = i == 0 ? max.x : max.y;
                if (Math.Abs(d) < 1e-6f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            at = tmin;
            return true;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        float WorldRadius() { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        internal override bool Hit(Vector2 origin, Vector2 dir, float distance, out float at)
        {
            return HitCircle((Vector2)transform.position + offset, WorldRadius(), origin, dir, distance, out at);
        }
        internal override Bounds Bounds2D()
        {
            return new Bounds { center = (Vector2)transform.position + offset, size = new Vector3(WorldRadius() * 2, WorldRadius() * 2, 0) };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// Rotation is ignored, so the box stays axis-aligned; in Unity the box turns with its
        /// transform. With no Bounds2D override, bounds has zero size at the transform position and
        /// ignores offset and size, unlike Unity, where it covers the box.
        /// </summary>
        internal override bool Hit(Vector2 origin, Vector2 dir, float distance, out float at)
        {
            var s = transform.lossyScale;
            Vector2 c = (Vector2)transform.position + offset, h = new Vector2(size.x * Math.Abs(s.x) / 2, size.y * Math.Abs(s.y) / 2);
            return HitBox(c - h, c + h, origin, dir, distance, out at);
        }
    }

    /// <summary>
    /// A capsule is treated as a plain box of size, without its rounded ends or direction, unlike
    /// Unity's CapsuleCollider2D.
    /// </summary>
    public class CapsuleCollider2D : BoxCollider2D { }

    public class Collision2D
    {
        public Collision2D(GameObject other, Collider2D otherCollider) { gameObject = other; collider = otherCollider; }
        public GameObject gameObject { get; }
        public Collider2D collider { get; }
        public Transform transform => gameObject.transform;
        public Rigidbody2D rigidbody => gameObject.GetComponent<Rigidbody2D>();
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        // 层的名字与编号：Unity 内置的 0-5，之后是本游戏用到的层
        public static readonly List<string> layerNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Ground", "GroundEditor", "Player", "Enemy" };
        public static int NameToLayer(string layerName) { return layerNames.IndexOf(layerName); }
        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
        {
            var dir = direction.normalized;
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (var c in Engine.AllComponents(false))
            {
                if (!(c is Collider2D col) || !col.enabled || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
                if (col.Hit(origin, dir, distance, out float at) && at < best.distance)
                    best = new RaycastHit2D { collider = col, distance = at, point = origin + dir * at };
            }
            return best.collider != null ? best : new RaycastHit2D();
        }
    }
}
