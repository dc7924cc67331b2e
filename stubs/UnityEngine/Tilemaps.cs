// Stand-in for UnityEngine.Tilemaps: Tilemap (cells of tiles, bounds, cell to world), TileBase (a blank tile
// named after its path), TilemapCollider2D (a Raycast hits its tilemap's filled cells). And the empty namespaces
// UnityEngine.U2D and UnityEngine.Rendering, which the scripts only name.
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }

    public class Tilemap : Component
    {
        readonly Dictionary<(int, int, int), TileBase> tiles = new Dictionary<(int, int, int), TileBase>();
        public Vector3 cellSize = Vector3.one;
        public BoundsInt cellBounds { get; private set; }

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) tiles.Remove((position.x, position.y, position.z));
            else tiles[(position.x, position.y, position.z)] = tile;
            Grow(position);
        }
        public TileBase GetTile(Vector3Int position) { return tiles.TryGetValue((position.x, position.y, position.z), out var t) ? t : null; }
        public bool HasTile(Vector3Int position) { return GetTile(position) != null; }

        void Grow(Vector3Int p)
        {
            var b = cellBounds;
            if (b.size.x == 0) { cellBounds = new BoundsInt(p, new Vector3Int(1, 1, 1)); return; }
            int x0 = Math.Min(b.position.x, p.x), y0 = Math.Min(b.position.y, p.y), z0 = Math.Min(b.position.z, p.z);
            int x1 = Math.Max(b.position.x + b.size.x, p.x + 1), y1 = Math.Max(b.position.y + b.size.y, p.y + 1), z1 = Math.Max(b.position.z + b.size.z, p.z + 1);
            cellBounds = new BoundsInt(new Vector3Int(x0, y0, z0), new Vector3Int(x1 - x0, y1 - y0, z1 - z0));
        }

        // 收紧边界到实际有瓦片的格子
        public void CompressBounds()
        {
            cellBounds = new BoundsInt();
            foreach (var k in tiles.Keys) Grow(new Vector3Int(k.Item1, k.Item2, k.Item3));
        }

        public Vector3 CellToWorld(Vector3Int cell)
        {
            return transform.TransformPoint(new Vector3(cell.x * cellSize.x, cell.y * cellSize.y, cell.z));
        }
        public Vector3Int WorldToCell(Vector3 world)
        {
            var p = transform.InverseTransformPoint(world);
            // The result's z is always 0 here, whereas Unity also converts the z coordinate.
            return new Vector3Int((int)Math.Floor(p.x / cellSize.x), (int)Math.Floor(p.y / cellSize.y), 0);
        }
        internal IEnumerable<Vector3Int> Cells() { foreach (var k in tiles.Keys) yield return new Vector3Int(k.Item1, k.Item2, k.Item3); }
    }

    public class TilemapCollider2D : Collider2D
    {
        /// <summary>
        /// Every filled cell, at any z, counts as a full square box here, whereas Unity's
        /// TilemapCollider2D builds its shapes from each tile's collider type and sprite physics
        /// shape.
        /// </summary>
        internal override bool Hit(Vector2 origin, Vector2 dir, float distance, out float at)
        {
            var map = GetComponent<Tilemap>();
            at = float.PositiveInfinity;
            foreach (var cell in map.Cells())
            {
                Vector2 min = map.CellToWorld(new Vector3Int(cell.x, cell.y, 0));
                Vector2 max = map.CellToWorld(new Vector3Int(cell.x + 1, cell.y + 1, 0));
                if (HitBox(min, max, origin, dir, distance, out float t) && t < at) at = t;
            }
            return at <= distance;
        }
    }
}

// 命名空间只有含类型时才存在
namespace UnityEngine.U2D { class NamespaceMarker { } }
namespace UnityEngine.Rendering { class NamespaceMarker { } }
