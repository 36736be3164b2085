// Stand-in for Unity's Rect and Bounds: 2D rectangles and axis-aligned 3D boxes.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Rect compares its fields exactly. Bounds stores a center and half the size, compares them
    /// with Vector3's ==, and doubles the stored half again whenever size is read.
    /// </summary>
    public struct Rect : IEquatable<Rect>
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
        public bool Equals(Rect o) => this == o;
        public override bool Equals(object o) => o is Rect r && this == r;
        public override int GetHashCode() => HashCode.Combine(x, y, width, height);
        public override string ToString() => "(x:" + Vector2.F(x) + ", y:" + Vector2.F(y) + ", width:" + Vector2.F(width) + ", height:" + Vector2.F(height) + ")";
    }

    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 c, e;
        public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }

        public Vector3 center { get => c; set => c = value; }
        public Vector3 size { get => e * 2f; set => e = value * 0.5f; }
        public Vector3 min => c - e;
        public Vector3 max => c + e;

        public static bool operator ==(Bounds a, Bounds b) => a.c == b.c && a.e == b.e;
        public static bool operator !=(Bounds a, Bounds b) => !(a == b);
        public bool Equals(Bounds o) => c.Equals(o.c) && e.Equals(o.e);
        public override bool Equals(object o) => o is Bounds b && Equals(b);
        public override int GetHashCode() => HashCode.Combine(c, e);
        public override string ToString() => "Center: " + c + ", Extents: " + e;
    }
}
