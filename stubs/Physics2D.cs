// Stand-in for Unity's 2D physics queries: circle and box Collider2D (world units at the object's position) and Physics2D ray hits.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider2D : Behaviour
{
    public Vector2 offset { get; set; }
    internal Vector2 Center => (Vector2)transform.position + offset;
    public virtual bool OverlapPoint(Vector2 point) => false;
}

public sealed class CircleCollider2D : Collider2D
{
    public float radius { get; set; } = 0.5f;
    /// <summary>
    /// Radius and offset ignore the object's scale in this stub, unlike Unity, which scales them
    /// with the transform.
    /// </summary>
    public override bool OverlapPoint(Vector2 point) => (point - Center).sqrMagnitude <= radius * radius;
}

public sealed class BoxCollider2D : Collider2D
{
    public Vector2 size { get; set; } = new Vector2(1, 1);
    /// <summary>
    /// Size ignores the object's scale and rotation here, unlike Unity, which transforms the box
    /// with its object.
    /// </summary>
    public override bool OverlapPoint(Vector2 point) =>
        Mathf.Abs(point.x - Center.x) <= size.x / 2 && Mathf.Abs(point.y - Center.y) <= size.y / 2;
}

public struct RaycastHit2D
{
    public Collider2D collider { get; internal set; }
    public Vector2 point { get; internal set; }
    public float distance { get; internal set; }
}

public static class Physics2D
{
    /// <summary>Every enabled collider that the ray crosses at the collider's z, nearest first.</summary>
    public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = float.PositiveInfinity)
    {
        var hits = new List<RaycastHit2D>();
        if (ray.direction.z == 0) return hits.ToArray();
        foreach (var c in Engine.Components<Collider2D>().Where(c => c.isActiveAndEnabled))
        {
            float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
            var p = ray.GetPoint(t);
            if (t >= 0 && t <= distance && c.OverlapPoint(p))
                hits.Add(new RaycastHit2D { collider = c, point = p, distance = t });
        }
        return hits.OrderBy(h => h.distance).ToArray();
    }
}
