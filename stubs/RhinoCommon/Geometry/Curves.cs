// Stand-in for RhinoCommon, the API of the CAD host (not served). Curves are held as polylines (arcs
// and circles sampled in short segments) and their parameter is the length along the curve. Only
// the members that ZebraUtilities calls, computed from the curve's points.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry.Intersect;
using Rhino.Runtime;

namespace Rhino.FileIO
{
    public class SerializationOptions { }
}

namespace Rhino.Runtime
{
    public abstract class CommonObject
    {
        /// <summary>
        /// options is ignored, and the text is this stub's own type-and-points object rather than
        /// RhinoCommon's encoded archive; RhinoCommon's JSON has no type field and so reads back
        /// here as null.
        /// </summary>
        public string ToJSON(SerializationOptions options) => ToJObject().ToString(Newtonsoft.Json.Formatting.None);

        public static CommonObject FromJSON(string json) => json == null ? null : Rhino.Geometry.GeometryBase.FromJObject(JObject.Parse(json));

        internal abstract JObject ToJObject();
    }
}

namespace Rhino.Geometry
{
    public enum PointContainment { Unset, Inside, Outside, Coincident }
    public enum CurveOrientation { Undefined, Clockwise, CounterClockwise }
    public enum CurveOffsetCornerStyle { None, Sharp, Round, Smooth, Chamfer }
    public enum RegionContainment { Disjoint, MutualIntersection, AInsideB, BInsideA }
    public enum Continuity { C0_continuous, C1_continuous, G1_continuous, Gsmooth_continuous }

    public abstract class GeometryBase : CommonObject
    {
        internal abstract ObjectType ObjectType { get; }
        internal abstract IEnumerable<Point3d> Points { get; }
        internal abstract void Transform(Func<Point3d, Point3d> transform);
        public abstract GeometryBase Duplicate();

        /// <summary>
        /// accurate is ignored; the box spans the stored points, so an arc's box is that of its
        /// one-degree samples rather than the exact arc RhinoCommon measures.
        /// </summary>
        public BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Points);

        /// <summary>Rotates counterclockwise about the axis through the centre.</summary>
        public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter)
        {
            if (rotationAxis.Length < 1e-12) return false;
            Transform(p =>
            {
                var v = p - rotationCenter;
                v.Rotate(angleRadians, rotationAxis);
                return rotationCenter + v;
            });
            return true;
        }

        internal static JArray ToJArray(Point3d p) => new JArray(p.X, p.Y, p.Z);
        internal static Point3d ToPoint(JToken a) => new Point3d((double)a[0], (double)a[1], (double)a[2]);

        internal static GeometryBase FromJObject(JObject o)
        {
            var points = o["points"]?.Select(ToPoint).ToList();
            switch ((string)o["type"])
            {
                case nameof(TextDot): return new TextDot((string)o["text"], ToPoint(o["point"]));
                case nameof(LineCurve): return new LineCurve(points[0], points[1]);
                case nameof(ArcCurve): return new ArcCurve(points);
                case nameof(PolylineCurve): return new PolylineCurve(points);
                case nameof(PolyCurve):
                    var polyCurve = new PolyCurve();
                    foreach (JObject segment in o["segments"]) polyCurve.Append((Curve)FromJObject(segment));
                    return polyCurve;
                default: return null;
            }
        }
    }

    public class TextDot : GeometryBase
    {
        public TextDot(string text, Point3d location) { Text = text; Point = location; }
        public string Text { get; set; }
        public Point3d Point { get; set; }
        internal override ObjectType ObjectType => ObjectType.TextDot;
        internal override IEnumerable<Point3d> Points => new[] { Point };
        internal override void Transform(Func<Point3d, Point3d> transform) => Point = transform(Point);
        public override GeometryBase Duplicate() => new TextDot(Text, Point);
        internal override JObject ToJObject() => new JObject { ["type"] = nameof(TextDot), ["text"] = Text, ["point"] = ToJArray(Point) };
    }

    public abstract class Curve : GeometryBase
    {
        internal List<Point3d> Pts;

        protected Curve(IEnumerable<Point3d> points)
        {
            Pts = points.ToList();
        }

        internal override ObjectType ObjectType => ObjectType.Curve;
        internal override IEnumerable<Point3d> Points => Pts;
        internal override void Transform(Func<Point3d, Point3d> transform) => Pts = Pts.Select(transform).ToList();

        /// <summary>A curve of the same kind through these points (an arc piece stays smooth).</summary>
        internal virtual Curve Make(List<Point3d> points) => new PolylineCurve(points);

        /// <summary>False where the curve has no corners to explode at (arcs).</summary>
        internal virtual bool HasCorners => true;

        internal override JObject ToJObject() => new JObject { ["type"] = GetType().Name, ["points"] = new JArray(Pts.Select(ToJArray)) };

        public override GeometryBase Duplicate() => Make(Pts.ToList());

        internal double[] Lengths()
        {
            var lengths = new double[Pts.Count];
            for (var i = 1; i < Pts.Count; i++) lengths[i] = lengths[i - 1] + Pts[i - 1].DistanceTo(Pts[i]);
            return lengths;
        }

        public double GetLength() => Pts.Count < 2 ? 0 : Lengths()[Pts.Count - 1];
        public Interval Domain => new Interval(0, GetLength());
        public bool IsClosed => Pts.Count > 2 && Pts[0].DistanceTo(Pts[Pts.Count - 1]) < 1e-9;
        public Point3d PointAtStart => Pts[0];
        public Point3d PointAtEnd => Pts[Pts.Count - 1];
        public Point3d PointAtLength(double length) => PointAt(length);

        public bool LengthParameter(double segmentLength, out double t)
        {
            t = segmentLength;
            return segmentLength >= -1e-9 && segmentLength <= GetLength() + 1e-9;
        }

        /// <summary>The index of the segment holding parameter t and the fraction along it.</summary>
        private (int segment, double fraction) Locate(double t)
        {
            var lengths = Lengths();
            t = Math.Max(0, Math.Min(lengths[lengths.Length - 1], t));
            for (var i = 0; i < Pts.Count - 1; i++)
            {
                var segmentLength = lengths[i + 1] - lengths[i];
                if (segmentLength > 0 && (t < lengths[i + 1] || i == Pts.Count - 2)) return (i, (t - lengths[i]) / segmentLength);
            }
            return (Math.Max(0, Pts.Count - 2), 1);
        }

        public Point3d PointAt(double t)
        {
            var (i, f) = Locate(t);
            return Pts.Count < 2 ? Pts[0] : Pts[i] + (Pts[i + 1] - Pts[i]) * f;
        }

        public Vector3d TangentAt(double t)
        {
            var (i, _) = Locate(t);
            var tangent = Pts[i + 1] - Pts[i];
            tangent.Unitize();
            return tangent;
        }

        public bool ClosestPoint(Point3d testPoint, out double t)
        {
            var lengths = Lengths();
            var (best, bestT) = (double.MaxValue, 0.0);
            for (var i = 0; i < Pts.Count - 1; i++)
            {
                var s = Segments.ClosestParameter(Pts[i], Pts[i + 1], testPoint);
                var distance = (Pts[i] + (Pts[i + 1] - Pts[i]) * s).DistanceTo(testPoint);
                if (distance < best) (best, bestT) = (distance, lengths[i] + s * (lengths[i + 1] - lengths[i]));
            }
            t = bestT;
            return Pts.Count > 1;
        }

        public bool ClosestPoints(Curve otherCurve, out Point3d pointOnThisCurve, out Point3d pointOnOtherCurve)
        {
            (pointOnThisCurve, pointOnOtherCurve) = (default, default);
            var best = double.MaxValue;
            for (var i = 0; i < Pts.Count - 1; i++)
            for (var j = 0; j < otherCurve.Pts.Count - 1; j++)
            {
                var (a, b) = Segments.ClosestPoints(Pts[i], Pts[i + 1], otherCurve.Pts[j], otherCurve.Pts[j + 1]);
                if (a.DistanceTo(b) < best) (best, pointOnThisCurve, pointOnOtherCurve) = (a.DistanceTo(b), a, b);
            }
            return best < double.MaxValue;
        }

        /// <summary>The sub-curve from t0 to t1; on a closed curve t0 above t1 wraps over the seam.</summary>
        public Curve Trim(double t0, double t1)
        {
            var lengths = Lengths();
            var length = lengths[lengths.Length - 1];
            if (Math.Abs(t1 - t0) < 1e-12 || (t0 > t1 && !IsClosed)) return null;
            var points = new List<Point3d> { PointAt(t0) };
            bool Between(double l, double from, double to) => l > from + 1e-12 && l < to - 1e-12;
            if (t0 < t1)
            {
                points.AddRange(Pts.Where((p, i) => Between(lengths[i], t0, t1)));
            }
            else
            {
                points.AddRange(Pts.Where((p, i) => i < Pts.Count - 1 && Between(lengths[i], t0, length + 1)));
                points.AddRange(Pts.Where((p, i) => i < Pts.Count - 1 && Between(lengths[i], -1, t1)));
            }
            points.Add(PointAt(t1));
            return Make(points);
        }

        public Curve[] Split(double t)
        {
            var length = GetLength();
            if (t <= 1e-9 || t >= length - 1e-9) return new Curve[0];
            return new[] { Trim(0, t), Trim(t, length) };
        }

        public virtual bool SetStartPoint(Point3d point)
        {
            Pts[0] = point;
            return true;
        }

        public virtual bool SetEndPoint(Point3d point)
        {
            Pts[Pts.Count - 1] = point;
            return true;
        }

        public virtual bool Reverse()
        {
            Pts.Reverse();
            return true;
        }

        /// <summary>Parameters of the corners between t0 and t1, in order.</summary>
        internal virtual IEnumerable<double> Corners()
        {
            var lengths = Lengths();
            for (var i = 1; i < Pts.Count - 1; i++)
            {
                var angle = Vector3d.VectorAngle(Pts[i] - Pts[i - 1], Pts[i + 1] - Pts[i]);
                if (angle > 1e-6) yield return lengths[i];
            }
        }

        /// <summary>
        /// continuityType is ignored: any turn above 1e-6 radians at a vertex counts, and ArcCurve
        /// pieces report none, whereas RhinoCommon tests the kind of continuity asked for.
        /// </summary>
        public bool GetNextDiscontinuity(Continuity continuityType, double t0, double t1, out double t)
        {
            var next = (HasCorners ? Corners() : Enumerable.Empty<double>()).Where(c => c > t0 + 1e-9 && c < t1 - 1e-9).ToList();
            t = next.Any() ? next.Min() : t1;
            return next.Any();
        }

        public double[] DivideByLength(double segmentLength, bool includeEnds, out Point3d[] points)
        {
            var length = GetLength();
            points = null;
            if (segmentLength <= 0 || segmentLength > length) return null;
            var parameters = new List<double>();
            if (includeEnds) parameters.Add(0);
            for (var t = segmentLength; t < length - 1e-9; t += segmentLength) parameters.Add(t);
            if (includeEnds) parameters.Add(length);
            points = parameters.Select(PointAt).ToArray();
            return parameters.ToArray();
        }

        /// <summary>Twice the signed area in the XY plane; positive for counterclockwise.</summary>
        private double SignedArea() => Enumerable.Range(0, Pts.Count - 1).Sum(i => Pts[i].X * Pts[i + 1].Y - Pts[i + 1].X * Pts[i].Y);

        /// <summary>
        /// plane is ignored, and orientation is the sign of the XY signed area, while RhinoCommon
        /// measures it in the given plane. For example, the square (0,0),(1,0),(1,1),(0,1),(0,0)
        /// sums to 2, which gives CounterClockwise.
        /// </summary>
        public CurveOrientation ClosedCurveOrientation(Plane plane)
        {
            if (!IsClosed) return CurveOrientation.Undefined;
            var area = SignedArea();
            return area > 1e-12 ? CurveOrientation.CounterClockwise : area < -1e-12 ? CurveOrientation.Clockwise : CurveOrientation.Undefined;
        }

        /// <summary>
        /// plane is ignored and the crossing test runs in XY, where RhinoCommon tests in the given
        /// plane.
        /// </summary>
        public PointContainment Contains(Point3d testPoint, Plane plane, double tolerance)
        {
            if (!IsClosed) return PointContainment.Unset;
            if (ClosestPoint(testPoint, out var t) && PointAt(t).DistanceTo(testPoint) <= tolerance) return PointContainment.Coincident;
            var inside = false;
            for (var i = 0; i < Pts.Count - 1; i++)
            {
                var (a, b) = (Pts[i], Pts[i + 1]);
                if ((a.Y > testPoint.Y) != (b.Y > testPoint.Y) && testPoint.X < a.X + (testPoint.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y)) inside = !inside;
            }
            return inside ? PointContainment.Inside : PointContainment.Outside;
        }

        /// <summary>Offsets with sharp corners; a positive distance lies to the right of the direction of travel. Null where the offset collapses the curve.</summary>
        public Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
        {
            var points = Pts.Where((p, i) => i == 0 || p.DistanceTo(Pts[i - 1]) > 1e-12).ToList();
            if (points.Count < 2) return null;
            var closed = IsClosed;
            var n = points.Count - 1;
            var shifts = Enumerable.Range(0, n).Select(i =>
            {
                var d = points[i + 1] - points[i];
                d.Unitize();
                return new Vector3d(d.Y, -d.X, 0) * distance;
            }).ToList();

            Point3d Corner(int before, int after, Point3d vertex)
            {
                var (p, r) = (points[before] + shifts[before], points[before + 1] - points[before]);
                var (q, s) = (points[after] + shifts[after], points[after + 1] - points[after]);
                var cross = r.X * s.Y - r.Y * s.X;
                if (Math.Abs(cross) < 1e-12 * r.Length * s.Length) return vertex + shifts[after];
                var u = ((q.X - p.X) * s.Y - (q.Y - p.Y) * s.X) / cross;
                return p + r * u;
            }

            var result = new List<Point3d> { closed ? Corner(n - 1, 0, points[0]) : points[0] + shifts[0] };
            for (var i = 1; i < n; i++) result.Add(Corner(i - 1, i, points[i]));
            result.Add(closed ? result[0] : points[n] + shifts[n - 1]);
            // An offset segment that runs against its original segment means the offset collapsed the curve.
            if (Enumerable.Range(0, n).Any(i => Vector3d.Dot(result[i + 1] - result[i], points[i + 1] - points[i]) < 0)) return null;
            return new Curve[] { new PolylineCurve(result) };
        }

        /// <summary>Joins curves whose ends meet within the tolerance, reversing them where needed.</summary>
        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance = 1e-6)
        {
            var pool = inputCurves.Where(c => c != null).Select(c => (Curve)c.Duplicate()).ToList();
            var result = new List<Curve>();
            while (pool.Count > 0)
            {
                var chain = new List<Curve> { pool[0] };
                pool.RemoveAt(0);
                for (var found = true; found && !(chain.Count > 1 && chain[0].PointAtStart.DistanceTo(chain.Last().PointAtEnd) <= joinTolerance);)
                {
                    found = false;
                    foreach (var c in pool)
                    {
                        var end = chain.Last().PointAtEnd;
                        var start = chain[0].PointAtStart;
                        if (c.PointAtEnd.DistanceTo(end) <= joinTolerance) c.Reverse();
                        else if (c.PointAtStart.DistanceTo(start) <= joinTolerance) c.Reverse();
                        if (c.PointAtStart.DistanceTo(end) <= joinTolerance) chain.Add(c);
                        else if (c.PointAtEnd.DistanceTo(start) <= joinTolerance) chain.Insert(0, c);
                        else continue;
                        pool.Remove(c);
                        found = true;
                        break;
                    }
                }
                if (chain.Count == 1)
                {
                    result.Add(chain[0]);
                    continue;
                }
                var joined = new PolyCurve();
                foreach (var c in chain) joined.Append(c);
                if (joined.PointAtStart.DistanceTo(joined.PointAtEnd) <= joinTolerance) joined.Pts[joined.Pts.Count - 1] = joined.Pts[0];
                result.Add(joined);
            }
            return result.ToArray();
        }

        /// <summary>Each closed curve that is given bounds one region of its own; no curves at all give null, the host's failure.</summary>
        public static CurveBooleanRegions CreateBooleanRegions(IEnumerable<Curve> curves, Plane plane, bool combineRegions, double tolerance) =>
            curves.Any() ? new CurveBooleanRegions(curves.Where(c => c != null && c.IsClosed).ToList()) : null;

        public static RegionContainment PlanarClosedCurveRelationship(Curve curveA, Curve curveB, Plane testPlane, double tolerance)
        {
            if (Intersection.CurveCurve(curveA, curveB, tolerance, tolerance).Count > 0) return RegionContainment.MutualIntersection;
            if (curveB.Contains(curveA.PointAtStart, testPlane, tolerance) == PointContainment.Inside) return RegionContainment.AInsideB;
            if (curveA.Contains(curveB.PointAtStart, testPlane, tolerance) == PointContainment.Inside) return RegionContainment.BInsideA;
            return RegionContainment.Disjoint;
        }
    }

    public class LineCurve : Curve
    {
        public LineCurve(Line line) : this(line.From, line.To) { }
        public LineCurve(Point2d from, Point2d to) : this(new Point3d(from.X, from.Y, 0), new Point3d(to.X, to.Y, 0)) { }
        public LineCurve(Point3d from, Point3d to) : base(new[] { from, to }) { }
        internal override Curve Make(List<Point3d> points) => points.Count == 2 ? new LineCurve(points[0], points[1]) : base.Make(points);
    }

    public class PolylineCurve : Curve
    {
        public PolylineCurve(IEnumerable<Point3d> points) : base(points) { }
        public int PointCount => Pts.Count;
        public Point3d Point(int index) => Pts[index];
        public Polyline ToPolyline() => new Polyline(Pts);
    }

    /// <summary>An arc or circle, sampled in segments of at most one degree.</summary>
    public class ArcCurve : Curve
    {
        public ArcCurve(Arc arc) : base(Sample(arc.Center, arc.Radius, arc.StartAngle, arc.Plane.Normal.Z >= 0 ? arc.Angle : -arc.Angle)) { }

        public ArcCurve(Circle circle) : base(Sample(circle.Center, circle.Radius, 0, 2 * Math.PI))
        {
            Pts[Pts.Count - 1] = Pts[0];
        }

        internal ArcCurve(IEnumerable<Point3d> points) : base(points) { }

        private static IEnumerable<Point3d> Sample(Point3d center, double radius, double start, double sweep)
        {
            var count = Math.Max(2, (int)Math.Ceiling(Math.Abs(sweep) / (Math.PI / 180)));
            return Enumerable.Range(0, count + 1).Select(i => start + sweep * i / count)
                .Select(a => new Point3d(center.X + radius * Math.Cos(a), center.Y + radius * Math.Sin(a), center.Z));
        }

        internal override Curve Make(List<Point3d> points) => new ArcCurve(points);
        internal override bool HasCorners => false;
        public override bool SetStartPoint(Point3d point) => false;
        public override bool SetEndPoint(Point3d point) => false;
    }

    public class PolyCurve : Curve
    {
        private List<Curve> _segments = new List<Curve>();

        public PolyCurve() : base(new Point3d[0]) { }

        private void Rebuild() => Pts = _segments.SelectMany((s, i) => i == 0 ? s.Pts : s.Pts.Skip(1)).ToList();

        public bool Append(Curve curve)
        {
            if (curve == null) return false;
            _segments.Add(curve);
            Rebuild();
            return true;
        }

        public bool RemoveNesting()
        {
            var nested = _segments.Any(s => s is PolyCurve);
            _segments = _segments.SelectMany(s => s is PolyCurve p ? p.Explode() : new[] { s }).ToList();
            return nested;
        }

        public Curve[] Explode() => _segments.SelectMany(s => s is PolyCurve p ? p.Explode() : new[] { (Curve)s.Duplicate() }).ToArray();

        internal override Curve Make(List<Point3d> points) => new PolylineCurve(points);

        public override GeometryBase Duplicate()
        {
            var copy = new PolyCurve();
            foreach (var segment in _segments) copy.Append((Curve)segment.Duplicate());
            copy.Pts = Pts.ToList();
            return copy;
        }

        internal override void Transform(Func<Point3d, Point3d> transform)
        {
            _segments.ForEach(s => s.Transform(transform));
            Rebuild();
        }

        public override bool Reverse()
        {
            _segments.Reverse();
            _segments.ForEach(s => s.Reverse());
            Rebuild();
            return true;
        }

        public override bool SetStartPoint(Point3d point) => _segments.Count > 0 && _segments[0].SetStartPoint(point) && Rebuilt();
        public override bool SetEndPoint(Point3d point) => _segments.Count > 0 && _segments.Last().SetEndPoint(point) && Rebuilt();

        private bool Rebuilt()
        {
            Rebuild();
            return true;
        }

        internal override JObject ToJObject() => new JObject { ["type"] = nameof(PolyCurve), ["segments"] = new JArray(_segments.Select(s => s.ToJObject())) };

        /// <summary>The joints where the direction turns, and the corners inside each segment.</summary>
        internal override IEnumerable<double> Corners()
        {
            var offset = 0.0;
            for (var i = 0; i < _segments.Count; i++)
            {
                var segment = _segments[i];
                var length = segment.GetLength();
                if (segment.HasCorners)
                    foreach (var c in segment.Corners()) yield return offset + c;
                offset += length;
                if (i + 1 < _segments.Count && Vector3d.VectorAngle(segment.TangentAt(length), _segments[i + 1].TangentAt(0)) > 1e-6)
                    yield return offset;
            }
        }
    }

    public class CurveBooleanRegions
    {
        private readonly List<Curve> _regions;
        internal CurveBooleanRegions(List<Curve> regions) { _regions = regions; }
        public int RegionCount => _regions.Count;
        public Curve[] RegionCurves(int regionIndex) => new[] { (Curve)_regions[regionIndex].Duplicate() };
    }

    public class Brep : GeometryBase
    {
        private readonly List<Curve> _edges;
        private Brep(List<Curve> edges) { _edges = edges; }
        public IReadOnlyList<Curve> Curves3D => _edges;
        internal override ObjectType ObjectType => ObjectType.Brep;
        internal override IEnumerable<Point3d> Points => _edges.SelectMany(e => e.Pts);
        internal override void Transform(Func<Point3d, Point3d> transform) => _edges.ForEach(e => e.Transform(transform));
        public override GeometryBase Duplicate() => new Brep(_edges.Select(e => (Curve)e.Duplicate()).ToList());
        /// <summary>
        /// Only the type is written, and FromJObject has no Brep case, so a Brep read back through
        /// JSON is null; RhinoCommon writes the whole solid.
        /// </summary>
        internal override JObject ToJObject() => new JObject { ["type"] = nameof(Brep) };

        /// <summary>
        /// Sweeps a straight profile along a closed rail. The edges are the rail, the rail offset by the
        /// profile's length toward the profile's side, and the profile at both ends.
        /// </summary>
        public static Brep[] CreateFromSweep(Curve rail, Curve shape, bool closed, double tolerance)
        {
            // Open rails and profiles of other than two points give an empty array, whereas
            // RhinoCommon sweeps them. closed is ignored, and the Brep holds only edge curves and
            // no faces.
            if (!rail.IsClosed || shape.Pts.Count != 2 || !rail.ClosestPoint(shape.PointAtStart, out var t)) return new Brep[0];
            var profile = shape.PointAtEnd - shape.PointAtStart;
            var toRight = Vector3d.Cross(rail.TangentAt(t), profile).Z < 0;
            var offset = rail.Offset(Plane.WorldXY, toRight ? profile.Length : -profile.Length, tolerance, CurveOffsetCornerStyle.Sharp);
            if (offset == null) return new Brep[0];
            return new[] { new Brep(new List<Curve> { (Curve)rail.Duplicate(), offset[0], (Curve)shape.Duplicate(), (Curve)shape.Duplicate() }) };
        }
    }

    /// <summary>Closest points between line segments.</summary>
    internal static class Segments
    {
        internal static double ClosestParameter(Point3d a, Point3d b, Point3d p)
        {
            var ab = b - a;
            var lengthSquared = Vector3d.Dot(ab, ab);
            return lengthSquared < 1e-24 ? 0 : Math.Max(0, Math.Min(1, Vector3d.Dot(p - a, ab) / lengthSquared));
        }

        internal static (Point3d, Point3d) ClosestPoints(Point3d p1, Point3d q1, Point3d p2, Point3d q2)
        {
            var (s, t) = ClosestParameters(p1, q1, p2, q2);
            return (p1 + (q1 - p1) * s, p2 + (q2 - p2) * t);
        }

        internal static (double, double) ClosestParameters(Point3d p1, Point3d q1, Point3d p2, Point3d q2)
        {
            var (d1, d2, r) = (q1 - p1, q2 - p2, p1 - p2);
            var (a, e, f) = (Vector3d.Dot(d1, d1), Vector3d.Dot(d2, d2), Vector3d.Dot(d2, r));
            if (a < 1e-24 && e < 1e-24) return (0, 0);
            if (a < 1e-24) return (0, Clamp(f / e));
            var c = Vector3d.Dot(d1, r);
            if (e < 1e-24) return (Clamp(-c / a), 0);
            var b = Vector3d.Dot(d1, d2);
            var denominator = a * e - b * b;
            var s = denominator > 1e-24 ? Clamp((b * f - c * e) / denominator) : 0;
            var t = (b * s + f) / e;
            if (t < 0) return (Clamp(-c / a), 0);
            if (t > 1) return (Clamp((b - c) / a), 1);
            return (s, t);
        }

        private static double Clamp(double x) => Math.Max(0, Math.Min(1, x));
    }
}
