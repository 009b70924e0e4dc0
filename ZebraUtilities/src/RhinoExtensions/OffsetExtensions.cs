/*
 * Produces inward offsets of closed curves in the world XY plane. OffsetInternal first tries the
 * sweep route: MakePerpendicularLine finds a spot where an inward line of the offset length fits,
 * that line is swept along the curve, and boolean regions keep only closed loops inside the
 * original. If the sweep gives nothing, OffsetXY calls Curve.Offset with a sign chosen from the
 * curve's winding. Failures log a warning and return an empty array, never null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Serilog;
using ZebraUtilities.Logging;

namespace ZebraUtilities.RhinoExtensions
{
    public static class OffsetExtensions
    {
        /// <summary>
        /// Returns empty when no inward line can be placed. Swept edges that start or end within
        /// tolerance of the original curve are dropped, which leaves the edges traced by the line's
        /// far end, and these are joined.
        /// </summary>
        public static Curve[] OffsetbySweep(this Curve curve, double offset, double tolerance)
        {
            var profile = MakePerpendicularLine(curve, offset);
            if(profile == null) return Array.Empty<Curve>();
            
            var curves = Curve.JoinCurves(
                Brep.CreateFromSweep(curve, profile, true, 0.0001)
                    .SelectMany(b => b.Curves3D)
                    .Where(c => !c.StartOrFinishesOnCurve(curve, tolerance)),
                tolerance);

            var result = new List<Curve>();

            // Combining regions splits the joined offset where it crosses itself. Only closed
            // boundaries lying inside the original curve are kept, so loops that fold outward are
            // discarded. No regions (null) leaves the result empty.
            var regions = Curve.CreateBooleanRegions( curves, Plane.WorldXY, true, tolerance);
            for(var i =0; i < (regions?.RegionCount ?? 0); i++)
            {
                foreach(var region in Curve.JoinCurves(regions.RegionCurves(i)))
                {
                    if (!region.IsClosed) continue;
                    
                    var inside = Curve.PlanarClosedCurveRelationship(region, curve, Plane.WorldXY, tolerance) == RegionContainment.AInsideB;
                    if (inside) result.Add(region);
                }
            }
            
            return result.ToArray();
        }
        
        public static Curve[] OffsetInternal(this Curve curve, double offset, double tolerance, CurveOffsetCornerStyle cornerStyle = CurveOffsetCornerStyle.Sharp)
        {
            // The sign only matters in the OffsetXY fallback, because MakePerpendicularLine takes
            // the absolute value.
            offset = -Math.Abs(offset);
            var offsets = curve.OffsetbySweep(offset, tolerance);
            if(offsets.Length > 0) return offsets;
            return curve.OffsetXY(offset, tolerance, cornerStyle);
        }

        public static Curve[] OffsetXY(this Curve curve, double offset, double tolerance,
            CurveOffsetCornerStyle cornerStyle = CurveOffsetCornerStyle.Sharp)
        {
            var orientation = curve.ClosedCurveOrientation(Plane.WorldXY);
            // Negating for clockwise curves makes a given signed offset land on the same side
            // whatever the winding.
            if (orientation == CurveOrientation.Clockwise) offset = -offset;

            // An undefined orientation keeps the caller's sign. The curve goes to
            // AddDuplicateToLayer with ManagedLayers.Warnings on the active document.
            if (orientation == CurveOrientation.Undefined)
            {
                Log.Warning("Unable to determine curve orientation for offsetting - offset may occur on wrong side.");
                RhinoDoc.ActiveDoc.AddDuplicateToLayer(curve, ManagedLayers.Warnings);
            }

            var offsets = curve.Offset(Plane.WorldXY, offset, tolerance, cornerStyle);
        
            if (offsets != null && offsets.Length > 0) return offsets;
            Log.Logger.RWarning("OffsetExtensions", "Failed to offset curve",
                "Please simplify your geometry. Try to avoid curves with narrow necks or which loop back upon themselves. Try breaking up complex shapes with the split command.",
                curve);
            
            return Array.Empty<Curve>();
        }
    
        private static LineCurve MakePerpendicularLine(Curve curve, double offset, bool inside = true)
        {
            offset = Math.Abs(offset);
            if (curve == null) return null;

            // Rotating the tangent by 90 degrees about Z points into a counterclockwise curve, and
            // by minus 90 into a clockwise one. Passing inside as false reverses the rotation and
            // expects the endpoint outside.
            var sign = curve.ClosedCurveOrientation(Plane.WorldXY) == CurveOrientation.Clockwise ? -1 : 1;
            var angle = (Math.PI / 2.0) * sign;
            var containment = inside ? PointContainment.Inside : PointContainment.Outside;

            if (!inside) angle = -angle;

            var t1 = curve.Domain.Min;
            var t2 = curve.Domain.Max;

            // Starts at the domain minimum and steps by a 101st of the domain, about 102 samples,
            // returning the first line that passes. Returns null if none does.
            const double iterations = 101.0;
            var step = (t2 - t1) / iterations;
            while (t1 <= t2)
            {
                //sample the curve in the domain a number of times to identify a sensible point from which to check for offset direction
                var pt = curve.PointAt(t1);
                var tangent = curve.TangentAt(t1);
                if (tangent.Rotate(angle, Vector3d.ZAxis))
                {
                    var p = pt + tangent * offset;
                    var onRequiredSide = curve.Contains(p, Plane.WorldXY, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance) == containment;
                    if (onRequiredSide && curve.ClosestPoint(p, out var t))
                    {
                        // Accepts the line only if its endpoint is at least the offset away from
                        // every part of the curve, within tolerance. With offset 2 and tolerance
                        // 0.01, a nearest distance of 2 passes (2.01 > 2), but 1.5 across a narrow
                        // neck fails.
                        if (curve.PointAt(t).DistanceTo(p) + RhinoDoc.ActiveDoc.ModelAbsoluteTolerance > offset)
                        {
                            return new LineCurve(pt, p);
                        }
                    }
                }

                t1 += step;
            }

            return null;
        }

        private static bool PointOnCurve(this Curve curve, Point3d point, double tolerance)
        {
            return curve.ClosestPoint(point, out var t) && curve.PointAt(t).DistanceTo(point) < tolerance;
        }

        /// <summary>
        /// True when either end of this curve lies within tolerance of other, by closest-point
        /// distance.
        /// </summary>
        private static bool StartOrFinishesOnCurve(this Curve curve, Curve other, double tolerance)
        {
            return other.PointOnCurve(curve.PointAtStart, tolerance) || other.PointOnCurve(curve.PointAtEnd, tolerance);
        }
    }
}
