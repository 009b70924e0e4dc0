/*
 * Provides the Test_BBSearch command, which exercises FindBoundBox. The user picks one or more
 * curves, whose tight bounding boxes go into an RTree keyed by array index, then picks one target
 * curve. Curves whose boxes lie wholly inside the target's box go to AddDuplicateToLayer with
 * ManagedLayers.Lines, merely overlapping ones with ManagedLayers.Arcs, and then the views redraw.
 */
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace ZebraUtilities.RhinoExtensions.Rtree
{
    public class Test_BBhitCommand : Command
    {
        private static Test_BBhitCommand _instance;

        public override string EnglishName => "Test_BBSearch";

        public static Test_BBhitCommand Instance => _instance;


        /// <summary>
        /// Each construction stores itself in _instance, which Instance returns.
        /// </summary>
        public Test_BBhitCommand()
        {
            _instance = this;
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var getCurves = new GetObject();
            getCurves.GeometryFilter = ObjectType.Curve;
            // A minimum of 1 and a maximum of 0 allow any number of curves.
            if (getCurves.GetMultiple(1, 0) != GetResult.Object) return getCurves.CommandResult();

            var curves = getCurves.Objects().Select(o => o.Curve()).ToArray();
            var boxes = curves.Select(curve => curve.GetBoundingBox(true)).ToArray();

            var tree = new RTree();

            // Using the array index as the tree id lets search results index both boxes and curves
            // directly.
            for (var i = 0; i < boxes.Length; i++)
            {
                tree.Insert(boxes[i], i);
            }

            var getTarget = new GetObject();
            getTarget.GeometryFilter = ObjectType.Curve;
            // A maximum of 1 takes exactly one target curve.
            if (getTarget.GetMultiple(1, 1) != GetResult.Object) return getTarget.CommandResult();
            var target = getTarget.Objects().Select(o => o.Curve()).FirstOrDefault();
            if (target == null) return Result.Failure;
            var targetBox = target.GetBoundingBox(true);

            var (contains, overlaps) = tree.FindBoundBox(targetBox, i => boxes[i]);
            foreach (var id in contains)
            {
                doc.AddDuplicateToLayer(curves[id], ManagedLayers.Lines);
            }
            
            foreach(var id in overlaps)
            {
                doc.AddDuplicateToLayer(curves[id], ManagedLayers.Arcs);
            }

            RhinoDoc.ActiveDoc.Views.Redraw();
            return Result.Success;
        }
    }
}
