/*
 * Runs spatial queries over a RhinoCommon RTree whose items are integer ids; callers map ids to 2D
 * positions or boxes through a delegate. Each search passes a private state object as the tag. The
 * callback reads the state back from RTreeEventArgs.Tag, records hits and shrinks e.SearchSphere,
 * so later candidates must beat the current best. Nearest searches use a sphere around the target
 * at z 0 and double its radius until something is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace ZebraUtilities.RhinoExtensions.Rtree
{
    public static class RTreeSearches
    {
        /// <summary>
        /// Returns the id nearest to target, or -1 if the tree is empty or 50 doublings find
        /// nothing. A zero width becomes 1 so that doubling can grow it.
        /// </summary>
        public static int FindNearest(this RTree tree, Point2d target, double width, Func<int, Point2d> idToPosition)
        {
            if (width == 0) width = 1;
            for (var doubling = 0; tree.Count > 0 && doubling < 50; doubling++)
            {
                var target3d = new Point3d(target.X, target.Y, 0);
                var sphere = new Sphere(target3d, width);

                var searchData = new SearchData(target, idToPosition);
                if (tree.Search(sphere, FindNearest_SearchCallback, searchData))
                    if (searchData.Hits.Any())
                        return searchData.Hits.Last();

                width *= 2.0;
            }

            return -1;
        }

        private static void FindNearest_SearchCallback(object sender, RTreeEventArgs e)
        {
            if (!(e.Tag is SearchData data)) return;
            var position = data.IdToPosition(e.Id);
            var dist = data.Target.DistanceTo(position);
            // The first hit is always taken; later ones only if strictly closer, so a tie keeps
            // the earlier id.
            if (data.Hits.Count != 0 && !(dist < data.Distance)) return;

            e.SearchSphere = new Sphere(data.Target.AsPoint3d(), dist);
            data.Hits.Add(e.Id);
            data.Distance = dist;
        }

        /// <summary>
        /// The callback gets the ids whose stored boxes meet target. An id goes to contains if
        /// target encloses its box fully, otherwise to overlaps.
        /// </summary>
        public static (List<int> contains, List<int> overlaps) FindBoundBox(this RTree tree, BoundingBox target,
            Func<int, BoundingBox> idToBB)
        {
            var searchData = new SearchDataBB(idToBB);
            tree.Search(target, FindBoundBox_SearchCallback, searchData);
            return (searchData.Contains, searchData.Overlaps);
        }

        private static void FindBoundBox_SearchCallback(object sender, RTreeEventArgs e)
        {
            if (!(e.Tag is SearchDataBB data)) return;
            var box = data.IdToBB(e.Id);

            if (e.SearchBoundingBox.Contains(box))
            {
                data.Contains.Add(e.Id);
            }
            else
            {
                data.Overlaps.Add(e.Id);
            }
        }
    

        /// <summary>
        /// Returns up to n ids, nearest first. Distance seeds the acceptance limit until a hit is
        /// stored. A zero width becomes 1 so that doubling can grow it.
        /// </summary>
        public static List<int> FindNearestN(this RTree tree, Point2d target, int n, double worldWidth,
            Func<int, Point2d> idToPosition)
        {
            if (worldWidth == 0) worldWidth = 1;
            while (tree.Count > 0)
            {
                var target3d = new Point3d(target.X, target.Y, 0);
                var sphere = new Sphere(target3d, worldWidth);

                var searchData = new SearchDataNearestN(target, idToPosition, n) {Distance = worldWidth};

                if (tree.Search(sphere, FindNearestN_SearchCallback, searchData))
                {
                    if (searchData.Hits.Any())
                    {
                        searchData.Hits.Reverse();

                        return searchData.Hits;
                    }
                }

                worldWidth *= 2.0;
            }

            return new List<int>();
        }

        private static void FindNearestN_SearchCallback(object sender, RTreeEventArgs e)
        {
            if (!(e.Tag is SearchDataNearestN data)) return;
            var position = data.IdToPosition(e.Id);
            var dist = data.Target.DistanceTo(position);
            // Distances is kept in descending order, so index 0 is the farthest retained hit, the
            // bar a newcomer must beat once n are held.
            var currentNth = data.Distances.Any() ? data.Distances[0] : data.Distance;

            if (!(dist < currentNth) && data.Hits.Count >= data.FindN)
            {
                e.SearchSphere = new Sphere(data.Target.AsPoint3d(), data.Distances[0]);
                return;
            }

            // Inserts after the last stored distance greater than dist. With [5,3], a distance of
            // 4 goes to index 1, giving [5,4,3].
            var insertPos = 0;
            for (var i = data.Distances.Count - 1; i >= 0; i--)
            {
                if (!(dist < data.Distances[i])) continue;
                insertPos = i + 1;
                break;
            }

            data.Distances.Insert(insertPos, dist);
            data.Hits.Insert(insertPos, e.Id);

            // With n of 2 and [5,4,3], the 5 is dropped to leave [4,3] and the sphere shrinks to
            // radius 4. The caller later reverses Hits to nearest first.
            if (data.Hits.Count > data.FindN)
            {
                data.Hits.RemoveAt(0);
                data.Distances.RemoveAt(0);
                e.SearchSphere = new Sphere(data.Target.AsPoint3d(), data.Distances[0]);
            }
            else if (data.Hits.Count == data.FindN)
            {
                e.SearchSphere = new Sphere(data.Target.AsPoint3d(), data.Distances[0]);
            }
        }

        /// <summary>
        /// Distance holds the best distance so far and Hits the accepted ids in acceptance order.
        /// </summary>
        private class SearchData
        {
            public double Distance { get; set; }

            public Func<int, Point2d> IdToPosition { get; }
            public List<int> Hits { get; set; } = new List<int>();
            public Point2d Target { get; private set; }

            public SearchData(Point2d target, Func<int, Point2d> idToPosition)
            {
                Target = target;
                IdToPosition = idToPosition;
            }
        }

        private class SearchDataBB
        {
            internal readonly Func<int, BoundingBox> IdToBB;
            internal readonly List<int> Contains = new List<int>();

            internal readonly List<int> Overlaps = new List<int>();

            public SearchDataBB(Func<int, BoundingBox> idToBb)
            {
                IdToBB = idToBb;
            }
        }

        /// <summary>
        /// Adds Distances, parallel to Hits, and FindN, the number of ids to keep.
        /// </summary>
        private class SearchDataNearestN : SearchData
        {
            public List<double> Distances { get; set; } = new List<double>();
            public int FindN;

            public SearchDataNearestN(Point2d target, Func<int, Point2d> idToPosition, int findN) : base(target, idToPosition)
            {
                FindN = findN;
            }
        }
    }
}
