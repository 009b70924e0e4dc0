/*
 * Defines a named process holding configuration entries, string tag lists grouped by string key, a
 * tool identifier, and cloning.
 */
using TorvaRen;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Processes
{
    public interface IProcess : INameDescription
    {
        /// <summary>
        /// Hidden from editor member lists, yet still part of the contract implementers must
        /// provide.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        ObservableCollection<IProcessConfig> Configs { get; set; }
        Dictionary<string, ObservableCollection<string>> Tags { get; set; }
        CommonToolIds Tool { get; set; }
        IProcess Clone(bool newId = false);
        void GenerateNewId();
    }
}
