using Processes;
using ProcessesGUI.Frameworks.Iconography;
using ProcessesGUI.Frameworks.ViewPersistence;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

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

            _vm.Title = new ImageDescriberToTitleConverter().Convert(part, null, null, CultureInfo.InvariantCulture) as string;

            var img = new Image
                      {
                          Source = new HelpImageToImageConverter()
                              .Convert(part, null, null, CultureInfo.InvariantCulture)
                              as System.Windows.Media.Imaging.BitmapImage
                      };

            _vm.Image = img.Source;

            PersistenceLoader.AddPersistence(_storageId, this);
        }
    }
}
