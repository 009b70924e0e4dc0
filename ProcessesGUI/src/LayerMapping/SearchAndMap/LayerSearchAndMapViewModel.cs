/*
 * Data context for the search-and-map window. It holds a layer map and a process library and
 * raises PropertyChanged only when one of them actually changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using EvteTro.Resharper;

namespace ProcessesGUI.LayerMapping.SearchAndMap
{
    public class LayerSearchAndMapViewModel : INotifyPropertyChanged
    {
        private Processes.LayerMap.LayerMap _layerMap;
        private Processes.ProcessLibrary _library;

        public Processes.LayerMap.LayerMap LayerMap
        {
            get { return _layerMap; }
            set
            {
                // Equals skips the raise when the same or an equal value is assigned, so assigning
                // the current map again does not make bindings refresh.
                if (Equals(value, _layerMap)) return;
                _layerMap = value;
                OnPropertyChanged();
            }
        }

        public Processes.ProcessLibrary Library
        {
            get { return _library; }
            set
            {
                // Uses the same equality guard as LayerMap. The window sets both properties once,
                // through the initializer in its constructor.
                if (Equals(value, _library)) return;
                _library = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
