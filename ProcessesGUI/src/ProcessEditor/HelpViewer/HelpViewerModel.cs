/*
 * Holds a help window's title and image for data binding, and raises PropertyChanged on each
 * assignment so that bound views refresh.
 */
using EvteTro.Resharper;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.ComponentModel;

namespace ProcessesGUI.ProcessEditor.HelpViewer
{
    public class HelpViewerModel : INotifyPropertyChanged
    {
        private ImageSource _image;
        private string      _title;

        public string Title
        {
            get => _title;
            set
            {
                // CallerMemberName fills in "Title" as the property name; the event fires even
                // when the new value equals the old one.
                _title = value; OnPropertyChanged();
              
            }
        }

        public ImageSource Image
        {
            get => _image;
            set
            {
                _image = value; OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
