using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using EvteTro.Resharper;

namespace Processes.LayerMap
{
    public class LayerPair : INotifyPropertyChanged
    {
        private bool _cut = true;
        private int _gCodeId;
        private string _layerId;
        private string _layerName;
        private IProcess _process;
        private Color _displayColor = Color.Black;

        public bool Cut
        {
            get => _cut;
            set
            {
                if (value == _cut) return;
                _cut = value;
                OnPropertyChanged(nameof(Cut));
            }
        }

        public int GCodeId
        {
            get => _gCodeId;
            set
            {
                if (value == _gCodeId) return;
                _gCodeId = value;
                OnPropertyChanged(nameof(GCodeId));
            }
        }

        public string LayerID
        {
            get => _layerId;
            set => _layerId = value;
        }

        public string LayerName
        {
            get => _layerName;
            set
            {
                if (value == _layerName) return;
                _layerName = value;
                OnPropertyChanged(nameof(LayerName));
            }
        }

        /// <summary>
        /// Reference to the IProcess being applied to this layer.
        /// </summary>
        public IProcess Process
        {
            get => _process;
            set
            {
                _process = value;
                OnPropertyChanged(nameof(Process));
            }
        }

        /// <summary>
        /// The colour to use when the UI displays shapes from this layer.
        /// </summary>
        public Color DisplayColor
        {
            get => _displayColor;
            set
            {
                _displayColor = value;
                OnPropertyChanged(nameof(DisplayColor));
            }
        }

        /// <summary>
        /// Event to notify of INotifyPropertyChanged.PropertyChanged events.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invoke the PropertyChanged event handler on behalf of a change in a Dependency Property
        /// </summary>
        /// <param name="propertyName">Name of the Dependency Property involved in the change</param>
        [NotifyPropertyChangedInvocator] 
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Figures out if a property changed handler has subscribed to the PropertyChanged event.
        /// </summary>
        /// <param name="prospectiveHandler"></param>
        /// <returns></returns>
        public bool IsEventHandlerRegistered(PropertyChangedEventHandler prospectiveHandler)
        {
            return PropertyChanged != null 
                   && PropertyChanged.GetInvocationList().Any(handler => handler as PropertyChangedEventHandler == prospectiveHandler);
        }
    }
}
