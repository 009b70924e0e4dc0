/*
 * Builds a help window for one process config: two value converters turn the part into the title
 * and image on a new model, the model becomes the DataContext, and the window is registered with
 * PersistenceLoader under a fixed id.
 */
using Processes;
using ProcessesGUI.Frameworks.Iconography;
using ProcessesGUI.Frameworks.ViewPersistence;
using System.Globalization;
using System.Windows;

namespace ProcessesGUI.ProcessEditor.HelpViewer
{
    public partial class HelpWindow : Window
    {
        private readonly HelpViewerModel _vm;
        private readonly string          _storageId = "HelperWindow";

        public HelpWindow(IProcessConfig part)
        {
            InitializeComponent();

            DataContext = _vm = new HelpViewerModel();

            // If a converter returns some other type, the "as" cast leaves Title or Image null
            // instead of throwing.
            _vm.Title = new ImageDescriberToTitleConverter().Convert(part, null, null, CultureInfo.InvariantCulture) as string;

            _vm.Image = new HelpImageToImageConverter()
                .Convert(part, null, null, CultureInfo.InvariantCulture)
                as System.Windows.Media.Imaging.BitmapImage;

            PersistenceLoader.AddPersistence(_storageId, this);
        }
    }
}
