// Stand-in for RhinoCommon, the API of the CAD host (not served). GetObject reads the user's picks
// from standard input: one line per pick, holding the ids of the picked objects; an empty line cancels.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Commands;
using Rhino.DocObjects;

namespace Rhino.Input
{
    public enum GetResult { NoResult, Cancel, Nothing, Object }
}

namespace Rhino.Input.Custom
{
    public class GetObject
    {
        private List<ObjRef> _objects = new List<ObjRef>();
        private GetResult _result = GetResult.NoResult;

        public ObjectType GeometryFilter { get; set; } = ObjectType.None;

        /// <summary>
        /// Takes the objects named on the next line of standard input that pass the geometry filter, at most
        /// maximumNumber of them (0 for no limit); fewer than minimumNumber gives Nothing.
        /// </summary>
        public GetResult GetMultiple(int minimumNumber, int maximumNumber)
        {
            var line = Console.In.ReadLine();
            if (string.IsNullOrWhiteSpace(line)) return _result = GetResult.Cancel;
            var picked = line.Split(new[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(id => Guid.TryParse(id, out var guid) ? RhinoDoc.ActiveDoc.Objects.FindId(guid) : null)
                .Where(o => o != null && (GeometryFilter == ObjectType.None || (o.ObjectType & GeometryFilter) != 0))
                .Distinct()
                .Select(o => new ObjRef(o));
            _objects = (maximumNumber > 0 ? picked.Take(maximumNumber) : picked).ToList();
            return _result = _objects.Count >= Math.Max(1, minimumNumber) ? GetResult.Object : GetResult.Nothing;
        }

        public ObjRef[] Objects() => _objects.ToArray();

        public Result CommandResult() =>
            _result == GetResult.Object ? Result.Success : _result == GetResult.Cancel ? Result.Cancel : Result.Nothing;
    }
}
