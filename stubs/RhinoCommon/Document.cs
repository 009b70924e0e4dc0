// Stand-in for RhinoCommon, the API of the CAD host (not served). A plain headless document with
// layers, objects and views, and the host's part: making a document the active one, writing to the
// command history and running a command by its name. Views draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
    public class RhinoDoc
    {
        private RhinoDoc()
        {
            Layers = new LayerTable(this);
            Objects = new ObjectTable(this);
            Layers.Add("Default", Color.Black);
        }

        public static RhinoDoc ActiveDoc { get; set; }

        /// <summary>A new document with a Default layer and the Top, Front, Right and Perspective views.</summary>
        public static RhinoDoc CreateHeadless(string file3dmTemplatePath) => new RhinoDoc();

        public LayerTable Layers { get; }
        public ObjectTable Objects { get; }
        public ViewTable Views { get; } = new ViewTable();
        public double ModelAbsoluteTolerance { get; set; } = 0.001;

        /// <summary>The file name of the document and the full path of its file; null until the host names them.</summary>
        public string Name { get; set; }
        public string Path { get; set; }
    }

    public static class RhinoApp
    {
        private static readonly List<string> History = new List<string>();

        public static string CommandHistoryWindowText => string.Join("\n", History);

        public static void WriteLine(string message) => History.Add(message);

        /// <summary>Runs the command whose English name is the script's first word on the active document.</summary>
        public static bool RunScript(string script, bool echo)
        {
            // Only the first word is used, as a command name; the rest of the script, which
            // RhinoCommon would feed to the command as macro input, is ignored here.
            var name = script.Trim().Split(' ')[0].TrimStart('_', '-', '!');
            var command = Command.Registered.LastOrDefault(c => string.Equals(c.EnglishName, name, StringComparison.OrdinalIgnoreCase));
            if (command == null)
            {
                WriteLine($"Unknown command: {name}");
                return false;
            }
            if (echo) WriteLine($"Command: {command.EnglishName}");
            var result = command.RunCommand(RhinoDoc.ActiveDoc, RunMode.Scripted);
            WriteLine($"{command.EnglishName}: {result}");
            return true;
        }
    }
}

namespace Rhino.Commands
{
    public enum Result { Success, Cancel, Nothing, Failure }
    public enum RunMode { Interactive, Scripted }

    public abstract class Command
    {
        internal static readonly List<Command> Registered = new List<Command>();

        /// <summary>Constructing a command registers it with the host, as loading a plug-in does.</summary>
        protected Command() { Registered.Add(this); }

        public abstract string EnglishName { get; }

        protected internal abstract Result RunCommand(RhinoDoc doc, RunMode mode);
    }
}

namespace Rhino.DocObjects
{
    [Flags]
    public enum ObjectType { None = 0, Point = 1, Curve = 4, Brep = 16, TextDot = 8192, AnyObject = -1 }
    public enum ObjectColorSource { ColorFromLayer, ColorFromObject }
    public enum ObjectDecoration { None, StartArrowhead, EndArrowhead, BothArrowhead }

    public class Layer
    {
        internal LayerTable Table;
        public string Name { get; set; }
        public Color Color { get; set; } = Color.Black;
        public Color PlotColor { get; set; } = Color.Black;
        public Guid ParentLayerId { get; set; }
        public Guid Id { get; internal set; }
        public int Index { get; internal set; } = -1;
        public bool IsDeleted { get; internal set; }

        /// <summary>True when the other layer is this layer's parent or an ancestor of it.</summary>
        public bool IsChildOf(Layer otherLayer)
        {
            for (var parent = Table?.FindId(ParentLayerId); parent != null; parent = Table.FindId(parent.ParentLayerId))
                if (parent.Id == otherLayer.Id) return true;
            return false;
        }
    }

    public class ObjectAttributes
    {
        public int LayerIndex { get; set; }
        public Color ObjectColor { get; set; } = Color.Black;
        public ObjectColorSource ColorSource { get; set; }
        public ObjectDecoration ObjectDecoration { get; set; }
        internal ObjectAttributes Copy() => (ObjectAttributes)MemberwiseClone();
    }

    public class RhinoObject
    {
        internal RhinoObject(GeometryBase geometry, ObjectAttributes attributes)
        {
            Geometry = geometry;
            Attributes = attributes;
        }

        public Guid Id { get; } = Guid.NewGuid();
        public GeometryBase Geometry { get; }
        public ObjectAttributes Attributes { get; set; }
        public ObjectType ObjectType => Geometry.ObjectType;
        public bool IsSelected { get; private set; }
        /// <summary>
        /// Does nothing here and returns true, because attribute changes already act on the stored
        /// object; RhinoCommon applies them only on CommitChanges.
        /// </summary>
        public bool CommitChanges() => true;

        /// <summary>Selects or unselects the object, as a user's pick does; returns the number changed.</summary>
        public int Select(bool on)
        {
            var changed = IsSelected != on;
            IsSelected = on;
            return changed ? 1 : 0;
        }
    }

    public class ObjRef
    {
        private readonly RhinoObject _object;
        internal ObjRef(RhinoObject rhinoObject) { _object = rhinoObject; }
        public RhinoObject Object() => _object;
        public Curve Curve() => _object.Geometry as Curve;
    }
}

namespace Rhino.DocObjects.Tables
{
    public class LayerTable : IEnumerable<Layer>
    {
        private readonly RhinoDoc _doc;
        private readonly List<Layer> _layers = new List<Layer>();
        internal LayerTable(RhinoDoc doc) { _doc = doc; }

        public Layer this[int index] => _layers[index];

        public int Add(Layer layer)
        {
            if (string.IsNullOrEmpty(layer.Name) || FindName(layer.Name) != null) return -1;
            var added = new Layer
            {
                Table = this, Name = layer.Name, Color = layer.Color, PlotColor = layer.PlotColor, ParentLayerId = layer.ParentLayerId,
                Id = layer.Id == Guid.Empty ? Guid.NewGuid() : layer.Id, Index = _layers.Count,
            };
            _layers.Add(added);
            return added.Index;
        }

        public int Add(string layerName, Color layerColor) => Add(new Layer { Name = layerName, Color = layerColor });

        public Layer FindName(string layerName) => this.FirstOrDefault(l => l.Name == layerName);

        internal Layer FindId(Guid id) => id == Guid.Empty ? null : _layers.FirstOrDefault(l => l.Id == id);

        public int Find(Guid layerId, bool ignoreDeletedLayers, int notFoundReturnValue)
        {
            var layer = FindId(layerId);
            return layer == null || (ignoreDeletedLayers && layer.IsDeleted) ? notFoundReturnValue : layer.Index;
        }

        /// <summary>Deletes the layer, its sub-layers and every object on them.</summary>
        public bool Purge(int layerIndex, bool quiet)
        {
            if (layerIndex < 0 || layerIndex >= _layers.Count || _layers[layerIndex].IsDeleted) return false;
            var layer = _layers[layerIndex];
            foreach (var child in this.Where(l => l.IsChildOf(layer)).ToList()) Purge(child.Index, quiet);
            foreach (var rhinoObject in _doc.Objects.FindByLayer(layer)) _doc.Objects.Purge(rhinoObject);
            layer.IsDeleted = true;
            return true;
        }

        public IEnumerator<Layer> GetEnumerator() => _layers.Where(l => !l.IsDeleted).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ObjectTable : IEnumerable<RhinoObject>
    {
        private readonly RhinoDoc _doc;
        private readonly List<RhinoObject> _objects = new List<RhinoObject>();
        internal ObjectTable(RhinoDoc doc) { _doc = doc; }

        /// <summary>Adds the geometry with a copy of the attributes (the Default layer when none are given).</summary>
        public Guid Add(GeometryBase geometry, ObjectAttributes attributes)
        {
            if (geometry == null) return Guid.Empty;
            var added = new RhinoObject(geometry, attributes?.Copy() ?? new ObjectAttributes());
            _objects.Add(added);
            return added.Id;
        }

        public RhinoObject FindId(Guid id) => _objects.FirstOrDefault(o => o.Id == id);

        public RhinoObject[] FindByLayer(Layer layer) => _objects.Where(o => o.Attributes.LayerIndex == layer.Index).ToArray();

        /// <summary>
        /// includeLights and includeGrips are ignored here; the result is whatever Select has
        /// marked.
        /// </summary>
        public IEnumerable<RhinoObject> GetSelectedObjects(bool includeLights, bool includeGrips) => _objects.Where(o => o.IsSelected).ToList();

        public bool Purge(RhinoObject rhinoObject) => _objects.Remove(rhinoObject);

        public int Delete(IEnumerable<Guid> objectIds, bool quiet) => objectIds.Count(id => _objects.RemoveAll(o => o.Id == id) > 0);

        public IEnumerator<RhinoObject> GetEnumerator() => _objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ViewTable : IEnumerable<RhinoView>
    {
        private readonly List<RhinoView> _views = new[] { "Top", "Front", "Right", "Perspective" }.Select(n => new RhinoView(n)).ToList();

        public RhinoView[] GetViewList(bool includeStandardViews, bool includePageViews) => includeStandardViews ? _views.ToArray() : new RhinoView[0];

        /// <summary>The stand-in draws nothing.</summary>
        public void Redraw() { }

        public IEnumerator<RhinoView> GetEnumerator() => _views.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Rhino.Display
{
    public class RhinoView
    {
        internal RhinoView(string name) { MainViewport = new RhinoViewport(name); }
        public RhinoViewport MainViewport { get; }
        public bool Maximized { get; set; }
    }

    public class RhinoViewport
    {
        internal RhinoViewport(string name) { Name = name; }
        public string Name { get; }
        public bool ConstructionGridVisible { get; set; } = true;

        /// <summary>The stand-in draws nothing, so there is no camera to move.</summary>
        public bool ZoomExtents() => true;
    }
}
