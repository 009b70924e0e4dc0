using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using ZebraUtilities.RhinoExtensions.Rtree;

namespace BBSearchExample
{
    /// <summary>
    /// Does the CAD host's part for the Test_BBSearch command: makes a headless document the active one, adds the
    /// curves of the file (one polyline a line, "x,y x,y ..."), runs the command by its name and prints what it put
    /// on the Lines and Arcs layers. The picks come from standard input: first the curves' ids, then the target's.
    /// Usage: BBSearchExample.exe CURVES_FILE
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: BBSearchExample.exe CURVES_FILE   (one polyline a line: x,y x,y ...)");
                return 1;
            }

            var doc = RhinoDoc.ActiveDoc = RhinoDoc.CreateHeadless(null);
            foreach (var line in File.ReadAllLines(args[0]).Where(l => !string.IsNullOrWhiteSpace(l)))
            {
                var points = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => p.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                    .Select(xy => new Point3d(xy[0], xy[1], 0));
                Console.WriteLine($"{doc.Objects.Add(new PolylineCurve(points), null)}  {line}");
            }

            new Test_BBhitCommand();
            Console.WriteLine("Pick the curves (their ids on one line), then the target (its id on the next line):");
            RhinoApp.RunScript("_Test_BBSearch", true);
            Console.WriteLine(RhinoApp.CommandHistoryWindowText.Split('\n').Last());

            foreach (var layerName in new[] { "Lines", "Arcs" })
            {
                var layer = doc.Layers.FindName(layerName);
                var objects = layer == null ? new Rhino.DocObjects.RhinoObject[0] : doc.Objects.FindByLayer(layer);
                Console.WriteLine($"{layerName}: {objects.Length}");
                foreach (var rhinoObject in objects)
                {
                    var box = rhinoObject.Geometry.GetBoundingBox(true);
                    Console.WriteLine($"  {rhinoObject.Id} box {box.Min} to {box.Max}");
                }
            }
            return 0;
        }
    }
}
