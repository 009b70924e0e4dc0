/*
 * A process that binds a tool to a tag selection and a list of configurations. Tags maps a tag
 * type id to the ids of the tags chosen for it. Clone copies through the serialization helper's
 * JSON clone and can give the copy a new Id. Empty tag entries are dropped from the live object
 * just before serialization.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using TorvaRen;
using EvteTro.DISerialization;
using Newtonsoft.Json;

namespace Processes
{
    public class Process : ANameDescription, IProcess
    {
        #region IProcess required
        [Display(Order = 99)]
        public CommonToolIds Tool
        {
            get => _tool;set
            {
                // Skips the event when the value is unchanged.
                if (value == _tool) return;
                _tool = value;
                OnPropertyChanged();
            }
        }


        public IProcess Clone(bool newId = false)
        {
            var copy = ZebraSerialization.Instance.JsonClone<Process>(this);
            if(newId)
                copy.Id = Guid.NewGuid().ToString();
            return copy;
        }


        [Browsable(false)] public Dictionary<string, ObservableCollection<string>> Tags { get; set; } = new Dictionary<string, ObservableCollection<string>>();

        [Browsable(false)] public ObservableCollection<IProcessConfig> Configs { get; set; } = new ObservableCollection<IProcessConfig>();

        #endregion


        #region ctors
        public Process()
        {
            
        }

        CommonToolIds _tool;

        #endregion

        public void GenerateNewId()
        {
            Id = Guid.NewGuid().ToString();
        }
        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context)
        {
            // ToList snapshots the entries first, because removing from a Dictionary while
            // enumerating it throws. Tag types with no tags selected are dropped from the object
            // itself, not only from the output.
            foreach (var kvp in Tags.Where(t => t.Value.Count == 0).ToList())
            {
                Tags.Remove(kvp.Key);
            }
        }
    }
}
