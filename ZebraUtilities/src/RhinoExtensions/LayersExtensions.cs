/*
 * Keeps a set of layers this code owns: a root layer carrying a prefix and child layers named
 * after the enum values, each created on demand with a fixed colour. GetManagedLayer is the one
 * path that finds or creates these layers, and the attribute and add helpers place geometry on
 * them through it. IsManagedLayer separates these layers from user layers, and the object filters
 * depend on that split. A shared lock covers layer creation and the bulk clear.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using System.Drawing;
using Serilog;
using ILogger = Serilog.ILogger;
using ZebraUtilities.Logging;

namespace ZebraUtilities.RhinoExtensions {
    public static class LayersExtensions {
        /// <summary>
        /// Only the root layer name carries this prefix; child layers use the bare enum name and
        /// sit under the root.
        /// </summary>
        private static string Prefix = "ZebraCut_";

        /// <summary>
        /// Gives each managed layer its display and plot colour; an enum value with no case here
        /// throws when its layer is first created.
        /// </summary>
        private static Color Color(this ManagedLayers layer) {
            return layer switch {
                ManagedLayers.Errors => System.Drawing.Color.Red,
                ManagedLayers.Lines => System.Drawing.Color.BlueViolet,
                ManagedLayers.Arcs => System.Drawing.Color.Green,
                ManagedLayers.Beziers => System.Drawing.Color.Blue,
                ManagedLayers.Warnings => System.Drawing.Color.Yellow,
                ManagedLayers.Root => System.Drawing.Color.Black,
                ManagedLayers.MachinePosition => System.Drawing.Color.DarkOrange,
                ManagedLayers.GcodeRender => System.Drawing.Color.CornflowerBlue,
                ManagedLayers.FrameLines => System.Drawing.Color.LightCoral,
                ManagedLayers.Info => System.Drawing.Color.Cyan,
                _ => throw new ArgumentOutOfRangeException(nameof(layer), layer, null)
            };
        }

        public static Layer FindLayerById(this RhinoDoc doc, string id) {
            if (!Guid.TryParse(id, out var guid)) {
                return null;
            }
            // Passing -1 as the not-found value lets the check below turn a missing layer into
            // null, as a non-Guid string does.
            var layerIndex = doc.Layers.Find(guid, true, -1);
            if (layerIndex == -1) {
                return null;
            }
            return doc.Layers[layerIndex];
        }

        public static ObjectAttributes AttrForLayer(this RhinoDoc doc, ManagedLayers layer) {
            // Resolving the index creates the layer, and the root above it, if either is missing.
            return new ObjectAttributes { LayerIndex = doc.GetLayerId(layer) };
        }

        /// <summary>
        /// Shared by ClearManagedLayers and GetManagedLayer; the lock is re-entrant, so the clear
        /// can reach GetManagedLayer on the same thread without blocking.
        /// </summary>
        static object _managedLayerLock = new object();

        public static bool ClearManagedLayers(this RhinoDoc doc, bool clearRoot = false) {
            var success = true;
            lock (_managedLayerLock) {
                // The layer table is copied first so purging does not change the sequence being
                // walked.
                foreach (var layer in doc.Layers.ToArray()) {
                    // Root is skipped here and removed only when clearRoot is set. Each layer's
                    // objects are purged before the layer, and the &= means any failure makes the
                    // result false while the loop still goes on.
                    if (doc.IsManagedLayer(layer) && !layer.IsRootLayer()) {
                        foreach (var rhObj in doc.Objects.FindByLayer(layer).ToList()) {
                            success &= doc.Objects.Purge(rhObj);
                        }
                        success &= doc.Layers.Purge(layer.Index, true);
                    }
                }

                // In test suite, we repeatedly delete the root layer and recreate it,
                // but Rhino doesn't seem to reuse the Guid, or we go wrong somewhere
                if (clearRoot) {
                    // Looking up Root through GetLayerId creates it first if absent, so this
                    // purges whatever root layer exists at that moment.
                    success &= doc.DeleteManagedLayer(ManagedLayers.Root);
                }
            }
            if (!success) {
                Log.Warning("Failed to clear managed Layers");
            }
            // Redraws even when some purge failed.
            doc.Views.Redraw();
            return success;
        }

        public static bool ManagedLayerExists(this RhinoDoc doc, ManagedLayers layer) {
            // Looks up by name only and, unlike GetManagedLayer, never creates the layer.
            return doc.Layers.FindName(ManagedLayerName(layer)) != null;
        }

        public static List<RhinoObject> FilterOutZebraObjects(this RhinoDoc doc, IEnumerable<RhinoObject> objects) {
            if (objects == null) return new();
            // Null input gives an empty list. Building this set calls IsManagedLayer, which
            // creates the root layer if it is absent.
            HashSet<int> userLayerIndexes = new(doc.Layers.Where(l => !doc.IsManagedLayer(l)).Select(l => l.Index));
            return objects.Where(o => userLayerIndexes.Contains(o.Attributes.LayerIndex)).ToList();
        }

        public static List<RhinoObject> GetAllUserObjects(this RhinoDoc doc) {
            return doc.Layers
                .Where(l => !doc.IsManagedLayer(l))
                .SelectMany(l => doc.Objects.FindByLayer(l))
                .ToList();
        }

        public static List<RhinoObject> GetSelectedUserObjects(this RhinoDoc doc) {
            return doc.FilterOutZebraObjects(doc.Objects.GetSelectedObjects(false, false));
        }

        public static void MoveObjectsToLayer(this RhinoDoc doc, IEnumerable<RhinoObject> objects, ObjectType searchTypes, string layerName, ILogger logger) {
            // The target layer is found or made by plain name at top level in black, not under the
            // managed root; if creating it fails, nothing is moved.
            var layer = doc.Layers.FindName(layerName);
            if (layer == null) {
                if (doc.Layers.Add(layerName, System.Drawing.Color.Black) == -1) {
                    logger.RError("MoveObjectsToLayer", "Failed to create Text Layer", Remedies.DevReport);
                    return;
                }
                layer = doc.Layers.FindName(layerName);
            }

            foreach (var rhObj in objects) {
                // A bitwise test lets searchTypes combine several ObjectType flags; objects
                // already on the layer are skipped, so no needless commit is made.
                if ((rhObj.ObjectType & searchTypes) != 0 && rhObj.Attributes.LayerIndex != layer.Index) {
                    rhObj.Attributes.LayerIndex = layer.Index;
                    rhObj.CommitChanges();
                }
            }
        }

        public static Guid AddToLayer(this RhinoDoc doc, GeometryBase obj, ManagedLayers layer, Color? color = null) {
            return doc.Objects.Add(obj, color == null ? doc.AttrForLayer(layer) : doc.AttrForLayer(layer).WithColour(color.Value));
        }

        public static Guid AddDuplicateToLayer(this RhinoDoc doc, GeometryBase obj, ManagedLayers layer, Color? color = null) {
            // Unlike AddToLayer, this adds obj.Duplicate(), so the caller's geometry itself is not
            // placed in the document.
            return doc.Objects.Add(obj.Duplicate(), color == null ? doc.AttrForLayer(layer) : doc.AttrForLayer(layer).WithColour(color.Value));
        }

        public static ObjectAttributes WithColour(this ObjectAttributes attr, Color color) {
            attr.ObjectColor = color;
            // Without switching ColorSource to the object, ObjectColor would be ignored in favour
            // of the layer colour; the same attributes are changed and returned.
            attr.ColorSource = ObjectColorSource.ColorFromObject;
            return attr;
        }

        public static HashSet<int> UserLayerIndexes(this RhinoDoc doc) => new(doc.Layers.Where(l => !doc.IsManagedLayer(l)).Select(l => l.Index));

        private static Layer GetManagedLayer(this RhinoDoc doc, ManagedLayers layer) {
            var layerName = ManagedLayerName(layer);
            // The lookup outside the lock is the fast path; only creation is locked.
            var existing = doc.Layers.FindName(layerName);
            if (existing != null) {
                return existing;
            }

            // Doesn't exist, so lock this to prevent trying to find two layers with the same name before we create a single layer with that name
            lock (_managedLayerLock) {
                // A child layer gets Root's Id as parent, which recursively creates Root first;
                // Root itself has Guid.Empty and so sits at top level.
                var newLayer = new Layer {
                    Name = layerName,
                    Color = layer.Color(),
                    PlotColor = layer.Color(),
                    ParentLayerId = layer == ManagedLayers.Root ? Guid.Empty : doc.GetManagedLayer(ManagedLayers.Root).Id
                };
                doc.Layers.Add(newLayer);
                // Re-finding by name returns the document's layer, whose Index GetLayerId then
                // uses.
                return doc.Layers.FindName(layerName);
            }
        }

        private static int GetLayerId(this RhinoDoc doc, ManagedLayers layer) => doc.GetManagedLayer(layer).Index;

        /// <summary>
        /// Any call creates the root layer if missing; a layer counts as managed if it is the root
        /// by name or IsChildOf reports it under the root.
        /// </summary>
        public static bool IsManagedLayer(this RhinoDoc doc, Layer layer) => layer.IsRootLayer() || layer.IsChildOf(doc.GetManagedLayer(ManagedLayers.Root));

        private static bool IsRootLayer(this Layer layer) => layer.Name == ManagedLayerName(ManagedLayers.Root);

        /// <summary>
        /// For example, Root gives "ZebraCut_Root" and Errors gives "Errors".
        /// </summary>
        private static string ManagedLayerName(ManagedLayers layer) => layer == ManagedLayers.Root ? $"{Prefix}{layer}" : layer.ToString();

        private static bool DeleteManagedLayer(this RhinoDoc doc, ManagedLayers layer) => doc.Layers.Purge(doc.GetLayerId(layer), true);

        public static void AddDuplicateToLayerWithTxt(this RhinoDoc doc, Curve curve, ManagedLayers layer, string messageTxt) {
            var attr = doc.AttrForLayer(layer);
            var pos = curve.PointAtStart;
            // The dot sits at the curve's start point, on the same layer as the duplicated curve.
            var dot = new TextDot(messageTxt, pos);
            doc.Objects.Add(dot, attr);
            doc.AddDuplicateToLayer(curve, layer);
        }

        public static void AddDuplicateToLayerWithArrow(this RhinoDoc doc, Curve curve, ManagedLayers layer) {
            var attr = doc.AttrForLayer(layer);
            // A start arrowhead marks the curve's direction; a duplicate is added, so the passed
            // curve is left out of the document.
            attr.ObjectDecoration = ObjectDecoration.StartArrowhead;
            doc.Objects.Add(curve.Duplicate(), attr);
        }
    }
}
