// Stand-in for RhinoCommon, the API of the CAD host (not served): a spatial index of boxes with ids,
// searched by box or by sphere. A callback may shrink the search sphere for the candidates after it.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public class RTreeEventArgs : EventArgs
    {
        internal RTreeEventArgs(int id, object tag) { Id = id; Tag = tag; }
        public int Id { get; }
        public object Tag { get; }
        public BoundingBox SearchBoundingBox { get; internal set; }
        public Sphere SearchSphere { get; set; }
    }

    public class RTree
    {
        private readonly List<(BoundingBox box, int id)> _items = new List<(BoundingBox, int)>();

        public int Count => _items.Count;

        public bool Insert(BoundingBox box, int elementId)
        {
            if (!box.IsValid) return false;
            _items.Add((box, elementId));
            return true;
        }

        public bool Search(BoundingBox box, EventHandler<RTreeEventArgs> callback, object tag)
        {
            foreach (var (itemBox, id) in _items)
                if (box.Intersects(itemBox))
                    callback(this, new RTreeEventArgs(id, tag) { SearchBoundingBox = box });
            return true;
        }

        public bool Search(Sphere sphere, EventHandler<RTreeEventArgs> callback, object tag)
        {
            foreach (var (itemBox, id) in _items)
            {
                if (itemBox.DistanceTo(sphere.Center) > sphere.Radius) continue;
                var args = new RTreeEventArgs(id, tag) { SearchSphere = sphere };
                callback(this, args);
                sphere = args.SearchSphere;
            }
            return true;
        }
    }
}
