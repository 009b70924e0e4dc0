// Stand-in for RhinoCommon, the API of the CAD host (not served): curve-curve intersections of the
// stand-in's polyline curves, found segment by segment.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    public class IntersectionEvent
    {
        public double ParameterA { get; internal set; }
        public double ParameterB { get; internal set; }
        public Point3d PointA { get; internal set; }
        public Point3d PointB { get; internal set; }
    }

    public class CurveIntersections : IEnumerable<IntersectionEvent>
    {
        private readonly List<IntersectionEvent> _events;
        internal CurveIntersections(List<IntersectionEvent> events) { _events = events; }
        public int Count => _events.Count;
        public IntersectionEvent this[int index] => _events[index];
        public IEnumerator<IntersectionEvent> GetEnumerator() => _events.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class Intersection
    {
        /// <summary>Places where the curves cross or touch within the tolerance, with the parameter on each curve.</summary>
        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
        {
            var (a, b) = (curveA.Pts, curveB.Pts);
            var (lengthsA, lengthsB) = (curveA.Lengths(), curveB.Lengths());
            var events = new List<IntersectionEvent>();
            for (var i = 0; i < a.Count - 1; i++)
            for (var j = 0; j < b.Count - 1; j++)
            {
                // overlapTolerance is ignored here and overlapping segments come out as point
                // events only, unlike RhinoCommon, which reports an overlap as a single overlap
                // event spanning its two ends.
                var (s, t) = Segments.ClosestParameters(a[i], a[i + 1], b[j], b[j + 1]);
                var (pointA, pointB) = (a[i] + (a[i + 1] - a[i]) * s, b[j] + (b[j + 1] - b[j]) * t);
                if (pointA.DistanceTo(pointB) > tolerance || events.Any(e => e.PointA.DistanceTo(pointA) <= tolerance)) continue;
                events.Add(new IntersectionEvent
                {
                    ParameterA = lengthsA[i] + s * (lengthsA[i + 1] - lengthsA[i]),
                    ParameterB = lengthsB[j] + t * (lengthsB[j + 1] - lengthsB[j]),
                    PointA = pointA,
                    PointB = pointB,
                });
            }
            return new CurveIntersections(events);
        }
    }
}
