// Stand-in for RhinoCommon, the API of the CAD host (not served): plain value types with their math,
// only the members that ZebraUtilities and its host part call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public double DistanceTo(Point2d other) => Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y));
        public override string ToString() => $"{X},{Y}";
    }

    public struct Vector2d
    {
        public Vector2d(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double DistanceTo(Point3d other) => (this - other).Length;
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator +(Point3d a, Vector3d v) => new Point3d(a.X + v.X, a.Y + v.Y, a.Z + v.Z);
        public static Point3d operator -(Point3d a, Vector3d v) => new Point3d(a.X - v.X, a.Y - v.Y, a.Z - v.Z);
        public override string ToString() => $"{X},{Y},{Z}";
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public static Vector3d operator *(Vector3d v, double d) => new Vector3d(v.X * d, v.Y * d, v.Z * d);
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d v) => new Vector3d(-v.X, -v.Y, -v.Z);
        internal static double Dot(Vector3d a, Vector3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        internal static Vector3d Cross(Vector3d a, Vector3d b) => new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        public bool Unitize()
        {
            var length = Length;
            if (length < 1e-12) return false;
            X /= length; Y /= length; Z /= length;
            return true;
        }

        /// <summary>Rotates counterclockwise about the axis (right hand rule).</summary>
        public bool Rotate(double angleRadians, Vector3d rotationAxis)
        {
            var axis = rotationAxis;
            if (!axis.Unitize()) return false;
            var (cos, sin) = (Math.Cos(angleRadians), Math.Sin(angleRadians));
            var rotated = this * cos + Cross(axis, this) * sin + axis * (Dot(axis, this) * (1 - cos));
            (X, Y, Z) = (rotated.X, rotated.Y, rotated.Z);
            return true;
        }

        /// <summary>1 when parallel, -1 when anti-parallel, 0 otherwise.</summary>
        public int IsParallelTo(Vector3d other, double angleTolerance)
        {
            if (Length < 1e-12 || other.Length < 1e-12) return 0;
            var angle = VectorAngle(this, other);
            return angle <= angleTolerance ? 1 : Math.PI - angle <= angleTolerance ? -1 : 0;
        }

        public static double VectorAngle(Vector3d a, Vector3d b)
        {
            var lengths = a.Length * b.Length;
            // A zero-length vector gives NaN in this stub, whereas RhinoCommon returns
            // RhinoMath.UnsetValue when either vector cannot be unitized.
            if (lengths < 1e-12) return double.NaN;
            return Math.Acos(Math.Max(-1, Math.Min(1, Dot(a, b) / lengths)));
        }

        /// <summary>The angle from a to b, counterclockwise about the plane's normal, in [0, 2π).</summary>
        public static double VectorAngle(Vector3d a, Vector3d b, Plane plane)
        {
            var angle = VectorAngle(a, b);
            // Both vectors are used in full 3D and only the sign of their cross product against
            // the normal decides the side, whereas RhinoCommon first projects both vectors onto
            // the plane, so results differ for vectors that leave the plane.
            return Dot(Cross(a, b), plane.Normal) < 0 ? 2 * Math.PI - angle : angle;
        }
    }

    public struct Interval
    {
        public Interval(double t0, double t1) { T0 = t0; T1 = t1; }
        public double T0 { get; }
        public double T1 { get; }
        public double Min => Math.Min(T0, T1);
        public double Max => Math.Max(T0, T1);
        public double Length => T1 - T0;
        public bool IncludesParameter(double t) => t >= Min && t <= Max;
    }

    public struct Plane
    {
        /// <summary>
        /// The normal is stored exactly as given, without unitizing and without building X and Y
        /// axes, whereas RhinoCommon's constructor unitizes the normal and derives both in-plane
        /// axes.
        /// </summary>
        public Plane(Point3d origin, Vector3d normal) { Origin = origin; Normal = normal; }
        public static Plane WorldXY => new Plane(new Point3d(0, 0, 0), Vector3d.ZAxis);
        public Point3d Origin { get; }
        public Vector3d Normal { get; }
    }

    public struct Sphere
    {
        public Sphere(Point3d center, double radius) { Center = center; Radius = radius; }
        public Point3d Center { get; }
        public double Radius { get; }
    }

    public struct Line
    {
        public Line(Point3d from, Point3d to) { From = from; To = to; }
        public Point3d From { get; }
        public Point3d To { get; }
        public double Length => From.DistanceTo(To);
    }

    public class Polyline : List<Point3d>
    {
        public Polyline(IEnumerable<Point3d> points) : base(points) { }
        public Line[] GetSegments() => Enumerable.Range(0, Math.Max(0, Count - 1)).Select(i => new Line(this[i], this[i + 1])).ToArray();
    }

    public struct ControlPoint
    {
        public ControlPoint(double x, double y, double z, double weight) { X = x; Y = y; Z = z; Weight = weight; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double Weight { get; }
    }

    /// <summary>A circle in a plane parallel to world XY, counterclockwise from its +X point.</summary>
    public struct Circle
    {
        public Circle(Point3d center, double radius) { Center = center; Radius = radius; }
        public Point3d Center { get; }
        public double Radius { get; }
    }

    /// <summary>An arc in a plane parallel to world XY; the plane's normal is -Z for a clockwise arc.</summary>
    public struct Arc
    {
        /// <summary>The arc that leaves start along startTangent and ends at end.</summary>
        public Arc(Point3d start, Vector3d startTangent, Point3d end)
        {
            var chord = end - start;
            // Only the tangent's X and Y are read, so the arc always lies in a plane parallel to
            // world XY, whereas RhinoCommon builds the arc in the plane spanned by the 3D tangent
            // and the chord.
            var left = new Vector3d(-startTangent.Y, startTangent.X, 0);
            var valid = left.Unitize() && chord.Length > 1e-12 && Math.Abs(Vector3d.Dot(left, chord)) > 1e-9 * chord.Length;
            var signedRadius = valid ? Vector3d.Dot(chord, chord) / (2 * Vector3d.Dot(left, chord)) : 0;
            IsValid = valid;
            Center = start + left * signedRadius;
            Radius = Math.Abs(signedRadius);
            Plane = new Plane(Center, signedRadius >= 0 ? Vector3d.ZAxis : -Vector3d.ZAxis);
            StartAngle = Math.Atan2(start.Y - Center.Y, start.X - Center.X);
            var sweep = Vector3d.VectorAngle(start - Center, end - Center, Plane.WorldXY);
            Angle = valid ? (signedRadius >= 0 ? sweep : 2 * Math.PI - sweep) : 0;
        }

        public bool IsValid { get; }
        public Plane Plane { get; }
        internal Point3d Center { get; }
        internal double Radius { get; }
        internal double StartAngle { get; }
        internal double Angle { get; }
    }

    public struct BoundingBox
    {
        public BoundingBox(Point3d min, Point3d max) { Min = min; Max = max; }

        public BoundingBox(IEnumerable<Point3d> points)
        {
            var list = points.ToList();
            this = list.Count == 0 ? Empty : new BoundingBox(
                new Point3d(list.Min(p => p.X), list.Min(p => p.Y), list.Min(p => p.Z)),
                new Point3d(list.Max(p => p.X), list.Max(p => p.Y), list.Max(p => p.Z)));
        }

        public static BoundingBox Empty => new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0));
        public Point3d Min { get; }
        public Point3d Max { get; }
        public bool IsValid => Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;

        public static BoundingBox Union(BoundingBox a, BoundingBox b) =>
            !a.IsValid ? b : !b.IsValid ? a : new BoundingBox(new[] { a.Min, a.Max, b.Min, b.Max });

        /// <summary>Each flag picks the minimum (true) or maximum (false) on its axis.</summary>
        public Point3d Corner(bool minX, bool minY, bool minZ) =>
            new Point3d(minX ? Min.X : Max.X, minY ? Min.Y : Max.Y, minZ ? Min.Z : Max.Z);

        public bool Contains(BoundingBox box) => IsValid && box.IsValid &&
            box.Min.X >= Min.X && box.Min.Y >= Min.Y && box.Min.Z >= Min.Z &&
            box.Max.X <= Max.X && box.Max.Y <= Max.Y && box.Max.Z <= Max.Z;

        internal bool Intersects(BoundingBox box) => IsValid && box.IsValid &&
            box.Min.X <= Max.X && box.Max.X >= Min.X && box.Min.Y <= Max.Y && box.Max.Y >= Min.Y &&
            box.Min.Z <= Max.Z && box.Max.Z >= Min.Z;

        internal double DistanceTo(Point3d p) => p.DistanceTo(new Point3d(
            Math.Max(Min.X, Math.Min(Max.X, p.X)), Math.Max(Min.Y, Math.Min(Max.Y, p.Y)), Math.Max(Min.Z, Math.Min(Max.Z, p.Z))));
    }
}
