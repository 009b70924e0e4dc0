/*
 * Runs the ZebraUtilities library inside a headless Rhino document. It covers a bounding-box
 * search command driven by console input, managed layers kept apart from user geometry, document
 * helpers, R-tree searches, and curve geometry and offset helpers. It also covers error logging
 * that draws geometry onto layers and JSON that carries geometry. NewDocument wires the shared
 * instances with no plug-in assemblies and makes a new headless document the active one, so each
 * fact starts with empty error and layer state. Curves are XY polylines from Polyline and Square,
 * and boxes and points are compared with rounding or a small tolerance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Serilog;
using Xunit;
using ZebraUtilities.DISerialization;
using ZebraUtilities.Logging;
using ZebraUtilities.RhinoExtensions;
using ZebraUtilities.RhinoExtensions.Rtree;

namespace Tests
{
    public class ZebraUtilitiesTests
    {
        /// <summary>Wires ZebraUtilities' shared instances as its host plug-in does, on a new headless active document.</summary>
        static RhinoDoc NewDocument()
        {
            Log.Logger = new LoggerConfiguration().CreateLogger();
            ZebraDI.Instance = new ZebraDI(new List<Assembly>());
            ZebraSerialization.Instance = new ZebraSerialization(ZebraDI.Instance);
            RErrorManager.Instance = new RErrorManager();
            return RhinoDoc.ActiveDoc = RhinoDoc.CreateHeadless(null);
        }

        /// <summary>
        /// Takes x, y pairs at z = 0, e.g. Polyline(0, 0, 1, 0) is a two-point segment; with an odd
        /// count the integer division ignores the last value.
        /// </summary>
        static PolylineCurve Polyline(params double[] xy) =>
            new PolylineCurve(Enumerable.Range(0, xy.Length / 2).Select(i => new Point3d(xy[2 * i], xy[2 * i + 1], 0)));

        /// <summary>
        /// Closed five-point square from (min, min); the default runs along +X first,
        /// counter-clockwise seen from above, and the clockwise one runs along +Y first.
        /// </summary>
        static PolylineCurve Square(double min, double max, bool clockwise = false) => clockwise
            ? Polyline(min, min, min, max, max, max, max, min, min, min)
            : Polyline(min, min, max, min, max, max, min, max, min, min);

        /// <summary>
        /// Compares only X and Y, rounded to the given number of decimals, so tiny floating-point
        /// differences do not fail the check.
        /// </summary>
        static void AssertBox(BoundingBox box, double minX, double minY, double maxX, double maxY, int precision = 6)
        {
            Assert.Equal((minX, minY), (Math.Round(box.Min.X, precision), Math.Round(box.Min.Y, precision)));
            Assert.Equal((maxX, maxY), (Math.Round(box.Max.X, precision), Math.Round(box.Max.Y, precision)));
        }

        static void AssertPoint(double x, double y, Point3d p) => Assert.True(p.DistanceTo(new Point3d(x, y, 0)) < 1e-6, $"expected {x},{y} got {p}");

        [Fact]
        public void Z1_BBSearchCommandSortsPickedCurvesByTheTargetsBox()
        {
            var doc = NewDocument();
            // Square 1..2 lies inside the target square 0..4, the segment from (3, 3) to (6, 6)
            // leaves the target through its corner (4, 4), and square 20..30 lies outside it.
            var inside = doc.Objects.Add(Square(1, 2), null);
            var overlapping = doc.Objects.Add(Polyline(3, 3, 6, 6), null);
            var far = doc.Objects.Add(Square(20, 30), null);
            var target = doc.Objects.Add(Square(0, 4), null);
            new Test_BBhitCommand();

            // Console input answers the command's prompts: the first line picks three objects by
            // their Guids, the second picks the target.
            Console.SetIn(new StringReader($"{inside} {overlapping} {far}\n{target}\n"));
            Assert.True(RhinoApp.RunScript("_Test_BBSearch", true));
            // The contained square is copied to Lines and the overlapping segment to Arcs, while
            // the far square is skipped: four originals plus two copies make six objects.
            AssertBox(doc.Objects.FindByLayer(doc.Layers.FindName("Lines")).Single().Geometry.GetBoundingBox(true), 1, 1, 2, 2);
            AssertBox(doc.Objects.FindByLayer(doc.Layers.FindName("Arcs")).Single().Geometry.GetBoundingBox(true), 3, 3, 6, 6);
            Assert.Equal(6, doc.Objects.Count());

            doc = NewDocument();
            inside = doc.Objects.Add(Square(1, 2), null);
            // An empty target line cancels: the history ends with the cancel text, nothing is
            // added, and no Lines layer is made.
            Console.SetIn(new StringReader($"{inside}\n\n"));
            Assert.True(RhinoApp.RunScript("Test_BBSearch", false));
            Assert.EndsWith("Test_BBSearch: Cancel", RhinoApp.CommandHistoryWindowText);
            Assert.Single(doc.Objects);
            Assert.Null(doc.Layers.FindName("Lines"));
        }

        [Fact]
        public void Z2_ManagedLayersHoldZebraGeometryApartFromTheUsers()
        {
            var doc = NewDocument();
            var userId = doc.Objects.Add(Polyline(0, 0, 1, 0), null);
            var lineId = doc.AddToLayer(Polyline(0, 1, 1, 1), ManagedLayers.Lines, Color.Red);
            doc.AddDuplicateToLayer(Polyline(0, 2, 1, 2), ManagedLayers.Lines);
            // The text variant is expected to place a TextDot reading note at the curve's start,
            // (5, 5), and the arrow variant to give its object a start arrowhead.
            doc.AddDuplicateToLayerWithTxt(Polyline(5, 5, 6, 5), ManagedLayers.Info, "note");
            doc.AddDuplicateToLayerWithArrow(Polyline(0, 3, 1, 3), ManagedLayers.Arcs);

            var root = doc.Layers.FindName("ZebraCut_Root");
            var lines = doc.Layers.FindName("Lines");
            // Adding to Lines twice still makes only one Lines layer.
            Assert.Single(doc.Layers, l => l.Name == "Lines");
            // Lines sits under ZebraCut_Root in BlueViolet, while the red given to AddToLayer is
            // set on the object, with its colour source set to the object.
            Assert.Equal((root.Id, Color.BlueViolet), (lines.ParentLayerId, lines.Color));
            Assert.True(doc.ManagedLayerExists(ManagedLayers.Info));
            Assert.Equal((Color.Red, ObjectColorSource.ColorFromObject), (doc.Objects.FindId(lineId).Attributes.ObjectColor, doc.Objects.FindId(lineId).Attributes.ColorSource));
            Assert.Equal(ObjectDecoration.StartArrowhead, doc.Objects.FindByLayer(doc.Layers.FindName("Arcs")).Single().Attributes.ObjectDecoration);
            var dot = doc.Objects.FindByLayer(doc.Layers.FindName("Info")).Select(o => o.Geometry).OfType<TextDot>().Single();
            Assert.Equal("note", dot.Text);
            AssertPoint(5, 5, dot.Point);

            Assert.Equal(new[] { userId }, doc.GetAllUserObjects().Select(o => o.Id));
            // Only the object added straight to the document counts as a user object; a null
            // collection filters to empty.
            Assert.Equal(new[] { userId }, doc.FilterOutZebraObjects(doc.Objects).Select(o => o.Id));
            Assert.Empty(doc.FilterOutZebraObjects(null));
            foreach (var rhinoObject in doc.Objects) rhinoObject.Select(true);
            var user = doc.GetSelectedUserObjects().Single();
            Assert.Equal(userId, user.Id);

            // A TextDot filter does not match the curve yet is expected to create the Engrave
            // layer; the Curve filter puts the curve on Cutting.
            doc.MoveObjectsToLayer(new[] { user }, ObjectType.TextDot, "Engrave", Log.Logger);
            doc.MoveObjectsToLayer(new[] { user }, ObjectType.Curve, "Cutting", Log.Logger);
            var cutting = doc.Layers.FindName("Cutting");
            Assert.Equal(cutting.Index, user.Attributes.LayerIndex);
            Assert.NotNull(doc.Layers.FindName("Engrave"));
            Assert.Same(cutting, doc.FindLayerById(cutting.Id.ToString()));
            // Text that is not a Guid, or the Guid of no layer, gives null.
            Assert.Null(doc.FindLayerById("not a guid"));
            Assert.Null(doc.FindLayerById(Guid.NewGuid().ToString()));

            // Clearing removes the managed sub-layers and their objects but keeps the root unless
            // asked; the user's geometry stays.
            Assert.True(doc.ClearManagedLayers());
            Assert.False(doc.ManagedLayerExists(ManagedLayers.Lines));
            Assert.True(doc.ManagedLayerExists(ManagedLayers.Root));
            Assert.Equal(new[] { userId }, doc.Objects.Select(o => o.Id));
            Assert.True(doc.ClearManagedLayers(true));
            Assert.False(doc.ManagedLayerExists(ManagedLayers.Root));
        }

        [Fact]
        public void Z3_DocumentHelpers()
        {
            var doc = NewDocument();
            doc.HideConstructionGrids();
            Assert.All(doc.Views, v => Assert.False(v.MainViewport.ConstructionGridVisible));
            // ZoomExtents is expected to leave just the Top view maximized.
            doc.ZoomExtents();
            Assert.Equal(new[] { "Top" }, doc.Views.Where(v => v.Maximized).Select(v => v.MainViewport.Name));

            Assert.Null(doc.GetImportedFilename());
            // The imported name is read from a command-history line of the form Successfully read
            // file "path"; before any such line there is none.
            RhinoApp.WriteLine("Successfully read file \"C:\\cuts\\panel.dxf\"");
            Assert.Equal(@"C:\cuts\panel.dxf", doc.GetImportedFilename());
            (doc.Name, doc.Path) = ("job.3dm", @"C:\jobs\job.3dm");
            // Once the document has a path, that path is what comes back.
            Assert.Equal(@"C:\jobs\job.3dm", doc.GetImportedFilename());
        }

        [Fact]
        public void Z4_RTreeSearches()
        {
            NewDocument();
            // Each point goes in as a zero-size box, with its array index as the id the searches
            // return.
            var points = new[] { new Point2d(0, 0), new Point2d(5, 0), new Point2d(1, 1), new Point2d(10, 10), new Point2d(2.5, 0) };
            var tree = new RTree();
            for (var i = 0; i < points.Length; i++) tree.Insert(new BoundingBox(points[i].AsPoint3d(), points[i].AsPoint3d()), i);

            // Nearest to (1.2, 1.1) is index 2 at (1, 1); far away at (20, 20) the nearest is
            // still found, index 3 at (10, 10); an empty tree returns -1.
            Assert.Equal(2, tree.FindNearest(new Point2d(1.2, 1.1), 0, i => points[i]));
            Assert.Equal(3, tree.FindNearest(new Point2d(20, 20), 1, i => points[i]));
            Assert.Equal(-1, new RTree().FindNearest(new Point2d(0, 0), 1, i => points[i]));
            // Results come nearest first from (1, 0.8): (1, 1) at 0.2, (0, 0) at about 1.28, (2.5,
            // 0) at about 1.70, cut to the count asked for; with a last argument of 1 only index 2
            // comes back.
            Assert.Equal(new List<int> { 2, 0, 4 }, tree.FindNearestN(new Point2d(1, 0.8), 3, 2, i => points[i]));
            Assert.Equal(new List<int> { 2, 0 }, tree.FindNearestN(new Point2d(1, 0.8), 2, 2, i => points[i]));
            Assert.Equal(new List<int> { 2 }, tree.FindNearestN(new Point2d(1, 0.8), 3, 1, i => points[i]));
            Assert.Empty(new RTree().FindNearestN(new Point2d(0, 0), 2, 1, i => points[i]));
            // Run on a task with a five-second wait so a search that does not return fails the
            // fact instead of stalling the run; with 0 the result is just index 2.
            var zeroWidth = System.Threading.Tasks.Task.Run(() => tree.FindNearestN(new Point2d(1, 0.8), 2, 0, i => points[i]));
            Assert.True(zeroWidth.Wait(5000));
            Assert.Equal(new List<int> { 2 }, zeroWidth.Result);

            var boxes = new[] { Square(1, 2), Square(3, 6), Square(7, 8) }.Select(c => c.GetBoundingBox(true)).ToArray();
            var boxTree = new RTree();
            for (var i = 0; i < boxes.Length; i++) boxTree.Insert(boxes[i], i);
            // Against box 0..4, box 1..2 is contained, box 3..6 only overlaps, and box 7..8
            // appears in neither list.
            var (contains, overlaps) = boxTree.FindBoundBox(Square(0, 4).GetBoundingBox(true), i => boxes[i]);
            Assert.Equal(new List<int> { 0 }, contains);
            Assert.Equal(new List<int> { 1 }, overlaps);
        }

        [Fact]
        public void Z5_Geometry()
        {
            var doc = NewDocument();
            var square = Square(0, 10);
            // The null entry is skipped; the two segments span x from -1 to 4 and y from 0 to 3,
            // giving widths 5, 3 and 0.
            var box = new[] { Polyline(0, 0, 4, 1), null, Polyline(-1, 3, 2, 2) }.GetBoundingBox();
            Assert.Equal((5, 3, 0), (box.WidthX(), box.WidthY(), box.WidthZ()));
            doc.Objects.Add(Polyline(0, 0, 4, 1), null);
            doc.Objects.Add(Polyline(-1, 3, 2, 2), null);
            AssertBox(doc.Objects.CalcBoundingBox(), -1, 0, 4, 3);

            // Open curves wholly inside, or crossing out through a side, count as contained; one
            // wholly outside does not, nor does one starting on the corner (10, 10) and going
            // outward; an open container contains nothing.
            Assert.True(square.ContainsOpenCurve(Polyline(2, 2, 5, 5), 0.001));
            Assert.False(square.ContainsOpenCurve(Polyline(20, 20, 30, 30), 0.001));
            Assert.True(square.ContainsOpenCurve(Polyline(5, 5, 15, 5), 0.001));
            Assert.False(square.ContainsOpenCurve(Polyline(10, 10, 15, 15), 0.001));
            Assert.False(Polyline(0, 0, 1, 0).ContainsOpenCurve(Polyline(2, 2, 5, 5), 0.001));
            // Intersects holds for the curve crossing the boundary and not for the one wholly
            // inside.
            Assert.True(square.Intersects(Polyline(5, 5, 15, 5), 0.001));
            Assert.False(square.Intersects(Polyline(2, 2, 5, 5), 0.001));
            Assert.Equal(3, Polyline(0, 0, 10, 0).MinimumDistanceTo(Polyline(0, 3, 10, 3)), 9);
            // The closed square has five points, its start repeated at the end.
            Assert.Equal(5, square.GetPoints().Count);

            // Arguments are start, end and centre: from (10, 0) to (0, 10) around the origin
            // counter-clockwise is a quarter arc with its midpoint at 45 degrees, 7.0711 being 10
            // divided by the square root of 2.
            var arc = GeometryExtensions.MakeArcXY(new Point3d(10, 0, 0), new Point3d(0, 10, 0), new Point3d(0, 0, 0), CurveOrientation.CounterClockwise);
            Assert.IsType<ArcCurve>(arc);
            AssertPoint(0, 10, arc.PointAtEnd);
            Assert.True(arc.PointAt(arc.GetLength() / 2).DistanceTo(new Point3d(7.0711, 7.0711, 0)) < 1e-3);
            // Clockwise between the same points takes the long way, three quarters of the circle,
            // with its midpoint at (-7.0711, -7.0711).
            var clockwise = GeometryExtensions.MakeArcXY(new Point3d(10, 0, 0), new Point3d(0, 10, 0), new Point3d(0, 0, 0), CurveOrientation.Clockwise);
            Assert.True(clockwise.PointAt(clockwise.GetLength() / 2).DistanceTo(new Point3d(-7.0711, -7.0711, 0)) < 1e-3);
            // Equal start and end give a full circle starting at that point and running clockwise.
            var circle = GeometryExtensions.MakeArcXY(new Point3d(0, 10, 0), new Point3d(0, 10, 0), new Point3d(0, 0, 0), CurveOrientation.Clockwise);
            Assert.True(circle.IsClosed);
            AssertPoint(0, 10, circle.PointAtStart);
            Assert.Equal(CurveOrientation.Clockwise, circle.ClosedCurveOrientation(Plane.WorldXY));
            // The end (10, 0) lies about 11.18 from the centre (0, 5) but the start only 5; a
            // straight LineCurve comes back, with one warning logged.
            var line = GeometryExtensions.MakeArcXY(new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(0, 5, 0), CurveOrientation.CounterClockwise);
            Assert.IsType<LineCurve>(line);
            Assert.Single(RErrorManager.Instance.ErrorsList, e => e.Level == RErrorLevel.Warning);
            // A centre on the start gives null and one logged error.
            Assert.Null(GeometryExtensions.MakeArcXY(new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(0, 0, 0), CurveOrientation.Clockwise));
            Assert.Single(RErrorManager.Instance.ErrorsList, e => e.Level == RErrorLevel.Error);

            var poly = new PolyCurve();
            poly.Append(Polyline(-10, 0, -10, 5, 10, 5));
            poly.Append(new LineCurve(new Point3d(10, 5, 0), new Point3d(10, 0, 0)));
            poly.Append(arc);
            // Exploding fully also breaks the polyline's two segments apart, so three lines and
            // the arc come out; the square gives its four sides.
            Assert.Equal(new[] { typeof(LineCurve), typeof(LineCurve), typeof(LineCurve), typeof(ArcCurve) }, poly.ExplodeFully().Select(c => c.GetType()));
            Assert.Equal(4, square.ExplodeFully().Count());

            // Trimming 2 from each end of a 10-long segment leaves (2, 0) to (8, 0), and the arc
            // loses 4 of length; the 0.5-long segment comes back as null.
            var shortened = Polyline(0, 0, 10, 0).ShortenBothEndsOfCurve(2, 1);
            AssertPoint(2, 0, shortened.PointAtStart);
            AssertPoint(8, 0, shortened.PointAtEnd);
            var shortArc = arc.ShortenBothEndsOfCurve(2, 1);
            Assert.Equal(arc.GetLength() - 4, shortArc.GetLength(), 6);
            Assert.Null(Polyline(0, 0, 0.5, 0).ShortenBothEndsOfCurve(0.1, 1));
        }

        [Fact]
        public void Z6_OffsetsGoInsideForBothWindings()
        {
            var doc = NewDocument();
            // Every check runs for both windings, showing that inward and outward offsets do not
            // depend on the direction of travel.
            foreach (var clockwise in new[] { false, true })
            {
                var square = Square(0, 10, clockwise);
                AssertBox(square.OffsetInternal(2, 0.01).Single().GetBoundingBox(true), 2, 2, 8, 8);
                // OffsetXY takes a signed distance: -2 goes inside to 2..8 and +2 outside to
                // -2..12.
                AssertBox(square.OffsetXY(-2, 0.01).Single().GetBoundingBox(true), 2, 2, 8, 8);
                AssertBox(square.OffsetXY(2, 0.01).Single().GetBoundingBox(true), -2, -2, 12, 12);
                AssertBox(square.OffsetbySweep(2, 0.01).Single().GetBoundingBox(true), 2, 2, 8, 8);
                // For a half-width of 5, inward offsets of 6 by sweep and 7 internally both give
                // nothing.
                Assert.Empty(square.OffsetbySweep(6, 0.01));
                Assert.Empty(square.OffsetInternal(7, 0.01));
            }
            // Two "Failed to offset curve" errors are expected over the two windings.
            Assert.Equal(2, RErrorManager.Instance.ErrorsList.Count(e => e.Message == "Failed to offset curve"));

            var open = Polyline(0, 0, 10, 0);
            // An open segment along +X, offset by +1, lands on y = -1.
            AssertBox(open.OffsetXY(1, 0.01).Single().GetBoundingBox(true), 0, -1, 10, -1);
            // By this point three objects are expected on the Warnings layer.
            Assert.Equal(3, doc.Objects.FindByLayer(doc.Layers.FindName("Warnings")).Count());

            // A 20 by 20 outline with one corner cut by a 1-unit chamfer; an inward offset of 3 is
            // expected to give nothing.
            var chamfered = Polyline(0, 0, 20, 0, 20, 19, 19, 20, 0, 20, 0, 0);
            Assert.Empty(chamfered.OffsetInternal(3, 0.01));
        }

        [Fact]
        public void Z7_LoggedGeometryLandsOnItsLayerUntilNotificationIsTurnedOff()
        {
            var doc = NewDocument();
            var manager = RErrorManager.Instance;
            var notified = 0;
            manager.OnNotifyError += () => notified++;
            var gap = Polyline(0, 0, 1, 0);
            // Geometry arguments are kept apart from template values: the curve goes to the Errors
            // layer while 0.5 fills {gap}, giving Gap of 0.5 mm.
            Log.Logger.RError("Test", "Gap of {gap} mm", "Close it", gap, 0.5);
            Log.Logger.RWarning("Test", "Sharp corner", "Round it", Polyline(2, 0, 3, 0), Polyline(3, 0, 3, 1));
            Log.Logger.RInfo("Test", "Cut {count} parts", "", 4);
            Log.Logger.RInfo("Test", "Start here", "", new TextDot("start", new Point3d(0, 0, 0)));
            // With the level left as constructed, all four entries notify, and each geometry lands
            // on its level's layer: one error curve, two warning curves, one info dot.
            Assert.Equal(4, notified);
            Assert.Equal(new[] { "Cut 4 parts", "Gap of 0.5 mm", "Sharp corner", "Start here" }, manager.ErrorsList.Select(e => e.Message).OrderBy(m => m));
            Assert.True(manager.AnyCurrentErrors);
            int OnLayer(string name) => doc.Objects.FindByLayer(doc.Layers.FindName(name)).Length;
            Assert.Equal((1, 2, 1), (OnLayer("Errors"), OnLayer("Warnings"), OnLayer("Info")));
            // Layer objects are copies: moving the logged curve's end afterwards leaves the Errors
            // object spanning 0..1 on X.
            gap.SetEndPoint(new Point3d(5, 5, 0));
            AssertBox(doc.Objects.FindByLayer(doc.Layers.FindName("Errors")).Single().Geometry.GetBoundingBox(true), 0, 0, 1, 0);

            // Turning notification off clears the list and the three layers, and a warning logged
            // while it is off does not notify.
            manager.NotifyOnError = false;
            Assert.Empty(manager.ErrorsList);
            Assert.Equal((0, 0, 0), (OnLayer("Errors"), OnLayer("Warnings"), OnLayer("Info")));
            Log.Logger.RWarning("Test", "Quiet", "");
            Assert.Equal(4, notified);
            // Turning it back on notifies once more, making five.
            manager.NotifyOnError = true;
            Assert.Equal(5, notified);
            // Through Logger.None the entry still arrives, holding the raw template.
            Serilog.Core.Logger.None.RInfo("Test", "Cut {count} parts", "", 4);
            Assert.Contains(manager.ErrorsList, e => e.Message == "Cut {count} parts");
        }

        [Fact]
        public void Z8_DIAndJsonCarryGeometry()
        {
            NewDocument();
            // The RErrorGroup registration is found even though ZebraDI was given no plug-in
            // assemblies.
            Assert.Contains(ZebraDI.Instance.FindAll<IZebraFileTypeRegistration>(), r => r.GetRegistration().Type == typeof(RErrorGroup));
            var registry = new ZebraFileTypeRegistry();
            // A registry with no base folder set uses C:\BW\, placing saved error groups in
            // SavedErrors under the ZebraCut settings folder.
            Assert.Equal(@"C:\BW\Settings\ZebraCut\SavedErrors\", registry.GetDirectoryFor<RErrorGroup>());
            Assert.Equal(@"C:\BW\Settings\ZebraCut\SavedErrors\DefaultRErrorGroup.json", registry.GetDefaultInstanceFilename<RErrorGroup>());

            var poly = new PolyCurve();
            poly.Append(Polyline(0, 0, 1, 0));
            // The arc runs from (1, 0), leaving along +X, to (2, 1), so the poly-curve's box is
            // 0..2 by 0..1, checked to three decimals.
            poly.Append(new ArcCurve(new Arc(new Point3d(1, 0, 0), new Vector3d(1, 0, 0), new Point3d(2, 1, 0))));
            var geometry = new List<GeometryBase> { Square(0, 1), new TextDot("dot", new Point3d(1, 2, 3)), poly, new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 0, 5)) };
            var group = new RErrorGroup { new RError("Test", RErrorLevel.Warning, "Look here", geometry, "Fix it") };
            var file = Path.GetTempFileName();
            ZebraSerialization.Instance.SaveObj(group, file);
            var loaded = ZebraSerialization.Instance.LoadItem<RErrorGroup>(file).Single();
            Assert.Equal(("Look here", RErrorLevel.Warning, "Fix it"), (loaded.Message, loaded.Level, loaded.Remedy));
            // Geometry types come back in order after the JSON round trip, with the TextDot's text
            // and the start of the poly-curve's second segment kept.
            Assert.Equal(geometry.Select(g => g.GetType()), loaded.Geometry.Select(g => g.GetType()));
            Assert.Equal("dot", ((TextDot)loaded.Geometry[1]).Text);
            AssertPoint(1, 0, ((PolyCurve)loaded.Geometry[2]).Explode()[1].PointAtStart);
            AssertBox(loaded.Geometry[2].GetBoundingBox(true), 0, 0, 2, 1, 3);
            // ToString leaves the geometry out, while ToJson writes it.
            Assert.DoesNotContain("\"Geometry\"", group[0].ToString());
            Assert.Contains("\"Geometry\"", ZebraSerialization.Instance.ToJson(group[0]));
            // An unknown $type gives null rather than an exception.
            Assert.Null(ZebraSerialization.Instance.FromJson<RErrorGroup>("{\"$type\":\"Unknown\"}"));
        }
    }
}
