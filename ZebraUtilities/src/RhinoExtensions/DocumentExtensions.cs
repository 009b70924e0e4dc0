/*
 * Adjusts every view of a Rhino document, hiding construction grids or maximizing the Top view and
 * zooming all views to extents. It also works out which file the document came from. When the
 * document lacks a name or path, it falls back to scanning the command history text.
 */
using Rhino;
using Serilog;
using System.Linq;
using System.IO;

namespace ZebraUtilities.RhinoExtensions {
    public static class DocumentExtensions {
        public static void HideConstructionGrids(this RhinoDoc doc) {
            foreach (var view in doc.Views) {
                view.MainViewport.ConstructionGridVisible = false;
            }
        }

        public static void ZoomExtents(this RhinoDoc doc) {
            // Maximize top and zoom extents
            var top = doc.Views.GetViewList(true, false).FirstOrDefault(v => v.MainViewport.Name == "Top");
            if (top != null) {
                top.Maximized = true;
            }
            foreach (var view in doc.Views) {
                view.MainViewport.ZoomExtents();
            }
        }

        public static string GetImportedFilename(this RhinoDoc doc) {
            // The stored path is returned only when both Name and Path are set; otherwise the
            // history is scanned from the last line backwards so the most recent read wins.
            if (doc.Name != null && doc.Path != null) {
                return doc.Path;
            }

            // Under Rhino 8, external app cannot easily access saved filename.
            // So search the command history window for files read
            var commandHistoryLines = RhinoApp.CommandHistoryWindowText?.Split('\n');
            if (commandHistoryLines != null) {
                for (int i = commandHistoryLines.Length - 1; i >= 0; i--) {
                    var line = commandHistoryLines[i];
                    if (line.Contains("Successfully read")) {
                        // Takes the text between the first pair of double quotes: a line such as
                        // Successfully read "a.3dm" splits into three parts and parts[1] is a.3dm,
                        // while a line without quotes gives one part and is skipped.
                        var parts = line.Split('"');
                        if (parts.Length > 1) {
                            return parts[1];
                        }
                    }
                }
            }

            Log.Warning("Failed to find Document filename");
            // Callers get null rather than an exception when no filename can be found.
            return null;
        }
    }
}
