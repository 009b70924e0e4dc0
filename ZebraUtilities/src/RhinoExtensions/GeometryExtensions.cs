using Rhino.Display;
using Rhino;
using static Rhino.RhinoApp;

using Rhino.Commands;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Serilog;
using Serilog.Context;
using ZebraUtilities.Logging;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;
using System;

namespace ZebraUtilities.RhinoExtensions {
    public static class GeometryExtensions {
        public static double WidthX(this BoundingBox bBox) => bBox.Max.X - bBox.Min.X;

        public static double WidthY(this BoundingBox bBox) => bBox.Max.Y - bBox.Min.Y;

        public static double WidthZ(this BoundingBox bBox) => bBox.Max.Z - bBox.Min.Z;

        public static BoundingBox CalcBoundingBox(this IEnumerable<RhinoObject> objects) {
            // need a bit of thread-safety here for when we run with Rx.NET
            var geometryBoxes = objects
                .Select(o => o.Geometry.GetBoundingBox(true))
                .AsParallel().ToArray();
            var allCorners = geometryBoxes.Select(b => b.Corner(true, true, true));
            var allMinCorners = geometryBoxes.Select(b => b.Corner(false, false, false));
            return new BoundingBox(allCorners.Concat(allMinCorners));
        }

        public static BoundingBox GetBoundingBox(this IEnumerable<Curve> curves) =>
            curves.Aggregate(BoundingBox.Empty, (current, curve) => curve == null ? current : BoundingBox.Union(current, curve.GetBoundingBox(true)));

        public static bool ContainsOpenCurve(this Curve closedCurve, Curve openCurve, double tolerance) {
            if (!closedCurve.IsClosed) {
                Log.Warning("ContainsOpenCurve called on an open curve");
                return false;
            }

            // can't just use curve.Contains() here
            // as it only checks intersections which aren't on the curve endpoints

            // First look for findable case of at least one segment in the curve
            var intersections = Intersection.CurveCurve(closedCurve, openCurve, tolerance, tolerance);
            if (!intersections.Any() && closedCurve.Contains(openCurve.PointAtStart, Plane.WorldXY, tolerance) == PointContainment.Inside) {
                return true;
            }
            if (!intersections.Any() && closedCurve.Contains(openCurve.PointAtStart, Plane.WorldXY, tolerance) == PointContainment.Outside) {
                return false;
            }


            // Then look for egde cases of corners touching endpoints
            var delta = Math.Abs(openCurve.Domain.Length) / 10_000.0; // to check /in/
            foreach (var intersection in intersections) {
                var p1 = intersection.ParameterB + delta;
                var p2 = intersection.ParameterB - delta;
                if (openCurve.Domain.IncludesParameter(p1) && closedCurve.Contains(openCurve.PointAt(p1), Plane.WorldXY, tolerance) == PointContainment.Inside) {
                    return true;
                }
                if (openCurve.Domain.IncludesParameter(p2) && closedCurve.Contains(openCurve.PointAt(p2), Plane.WorldXY, tolerance) == PointContainment.Inside) {
                    return true;
                }
            }

            // The Zig Zag sort of case where it touches the edge of the curve but crosses it between intersections.
            // We have to either sample the whole curve or take another approach.
            // So here we are going to check a bunch of points along the curve to see if they are on the edge (escape and return true if they are, otherwise return false)
            openCurve.DivideByLength(2.0, false, out var points);
            if (points == null || points.Length == 0) {
                openCurve.DivideByLength(openCurve.GetLength() / 3.0, false, out points);
            }
            return points.Any(p => closedCurve.Contains(p, Plane.WorldXY, tolerance) == PointContainment.Inside);
        }

        public static Point2d AsPoint2d(this Vector2d pt) => new(pt.X, pt.Y);

        public static Point3d AsPoint3d(this Point2d pt, double z = 0.0) => new(pt.X, pt.Y, z);

        public static IEnumerable<Curve> ExplodeFully(this Curve curve) {
            var topLevelCurves = Explode(curve);
            foreach (var topLevelSegment in topLevelCurves) {
                //polycurves can contain polylines or nurbs curves pieces joined together at discontinuities
                if (topLevelSegment is PolylineCurve polylineSegment) {
                    foreach (var line in polylineSegment.ToPolyline().GetSegments()) {
                        yield return new LineCurve(line);
                    }
                } else {
                    foreach (var smallerCurves in topLevelSegment.ExplodeAtDiscontinuities()) {
                        yield return smallerCurves;
                    }
                }
            }
        }

        // WORKAROUND! For situations like trimming a curve then using the sub-curve in a line join
        // the can of worms this works around could very big, so I've focussed it as much as possible
        public static Curve[] Explode(this Curve curve) {
            var polyCurve = new PolyCurve();
            polyCurve.Append(curve);
            polyCurve.RemoveNesting();
            return polyCurve.Explode();
        }

        private static IEnumerable<Curve> ExplodeAtDiscontinuities(this Curve curve) {
            var end = curve.Domain.T1;
            var parameter = curve.Domain.T0;
            while (curve.GetNextDiscontinuity(Continuity.Gsmooth_continuous, parameter, end, out var continuityParameter)) {
                var smallerCurve = curve.Trim(parameter, continuityParameter);
                if (smallerCurve != null) {
                    yield return smallerCurve;
                }
                parameter = continuityParameter;
            }
            if (Math.Abs(parameter - end) > 1e-6) {
                var lastCurve = curve.Trim(parameter, end);
                if (lastCurve != null) {
                    yield return lastCurve;
                }
            }
        }

        public static Point3d GetControlPoint(this ControlPoint cp) => new(cp.X * cp.Weight, cp.Y * cp.Weight, cp.Z * cp.Weight);
        public static bool Intersects(this Curve curve, Curve other, double tolerance) => Intersection.CurveCurve(curve, other, tolerance, tolerance).Any();

        public static bool IsClockwise(this Arc arc) => arc.Plane.Normal.Z <= 0;

        public static Curve MakeArcXY(
            Point3d start,
            Point3d end,
            Point3d centre,
            CurveOrientation requiredDirection,
            double tolerance = 0.001
        ) {
            if (start.DistanceTo(end) < tolerance) {
                return MakeCircleXY(start, centre, requiredDirection);
            }

            var radiusVector = centre - start;
            var radiusDir = radiusVector;
            radiusDir.Unitize();
            if (!radiusDir.Rotate(requiredDirection == CurveOrientation.Clockwise ? (Math.PI / 2) : (-Math.PI / 2), Vector3d.ZAxis)) {
                Log.Logger.RError("MakeArcXY", "Failed to rotate arc to the right start place", Remedies.SimplifyGeometry, start, end, centre);
                return null;
            }
            var arc = new Arc(start, radiusDir, end);
            if (arc.IsValid == false) {
                // See if Vectors are parallel i.e. start/end points are on the same straight plane, then its probably a degenerate arc with a curve longer than 1/2 a wavelength
                // so just make a straight line
                if ((end - start).IsParallelTo(radiusDir, 1e-6) != 0) {
                    var line = new LineCurve(start.To2d(), end.To2d());
                    Log.Logger.RWarning("MakeArcXY", "Your arc will be interpreted as a line as its radius is {radius:F3} Meters and straight line length was {length:F1}mm.", Remedies.SimplifyGeometry, line, radiusVector.Length / 1000, (start - end).Length);
                    return line;
                }
                Log.Logger.RError("MakeArcXY", "Failed to create an Arc", Remedies.SimplifyGeometry, start, end, centre, arc);
                return null;
            }

            return new ArcCurve(arc);
        }

        public static double MinimumDistanceTo(this Curve curve, Curve other) => curve.ClosestPoints(other, out var p1, out var p2) ? p1.DistanceTo(p2) : double.NaN;

        public static Point2d To2d(this Point3d point) => new(point.X, point.Y);

        public static List<Point3d> GetPoints(this PolylineCurve polylineCurve) {
            var points = new List<Point3d>();
            for (var i = 0; i < polylineCurve.PointCount; i++) {
                points.Add(polylineCurve.Point(i));
            }
            return points;
        }

        private static Curve MakeCircleXY(Point3d start, Point3d centre, CurveOrientation requiredDirection) {
            var radius = (centre - start).Length;

            var circleCurve = new ArcCurve(new Circle(centre, radius));
            var rotateAngle = Vector3d.VectorAngle(circleCurve.PointAtStart - centre, start - centre, Plane.WorldXY);

            if (!circleCurve.Rotate(rotateAngle, Vector3d.ZAxis, centre)) {
                Log.Error("Failed to rotate arc to start at the right place");
                return null;
            }
            var arcCurveOrientation = circleCurve.ClosedCurveOrientation(Plane.WorldXY);
            if (arcCurveOrientation == CurveOrientation.Undefined) {
                Log.Logger.RError("MakeCircleXY", "unable to determine arc direction - check your geometry", Remedies.SimplifyGeometry, start, centre);
                return null;
            }
            if (requiredDirection != arcCurveOrientation) {
                circleCurve.Reverse();
            }
            return circleCurve;
        }

        public static Curve ShortenBothEndsOfCurve(this Curve curve, double distance, double nullDistance) {
            var shortenedStart = ShortenCurveStart(curve, distance, nullDistance);
            return shortenedStart == null ? null : shortenedStart.ShortenCurveEnd(distance, nullDistance);
        }

        public static Curve ShortenCurveStart(this Curve curve, double distance, double nullDistance) {
            // if its too short, return null
            if (curve.GetLength() < nullDistance) {
                return null;
            }
            distance = Math.Abs(distance);

            // First try to simply corner the start point in
            var ptAtLength = curve.PointAtLength(distance);
            if (curve.SetStartPoint(ptAtLength)) {
                return curve;
            }

            // If that fails, split at that point
            if (curve.LengthParameter(distance, out var t)) {
                var splits = curve.Split(t);
                if (splits.Length == 2) {
                    return splits.Last();
                }
            }


            Log.Warning("failed to change curve start point");
            return null;
        }

        public static Curve ShortenCurveEnd(this Curve curve, double distance, double nullDistance) {
            var length = curve.GetLength();
            if (length < nullDistance) {
                return null;
            }

            distance = Math.Abs(distance);

            // First try to simply corner the end point in
            var ptAtLength = curve.PointAtLength(length - distance);
            if (curve.SetEndPoint(ptAtLength)) {
                return curve;
            }

            // If that fails, split at that point
            if (curve.LengthParameter(curve.GetLength() - distance, out var t)) {
                var splits = curve.Split(t);
                if (splits.Length == 2) {
                    return splits.First();
                }
            }

            Log.Warning("failed to change curve end point");
            return null;
        }
    }
}
