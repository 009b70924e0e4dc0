/*
 * Window that wraps a library and layer map in LayerSearchAndMapViewModel and sets that view model
 * as its DataContext. Only the OK button hands the view model's map to the caller's callback; the
 * close button returns nothing.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using RadWindow = Telerik.Windows.Controls.RadWindow;

namespace ProcessesGUI.LayerMapping.SearchAndMap
{
    /// <summary>
    /// Interaction logic for LayerSearchAndMapWindow.xaml
    /// </summary>
    public partial class LayerSearchAndMapWindow
    {
        private readonly Action<Processes.LayerMap.LayerMap> _notifyClose;
        private readonly LayerSearchAndMapViewModel _vm;

        private bool IsModal
        {
            // True while the thread is running a modal loop. The close and OK handlers set
            // DialogResult only in that case.
            get { return ComponentDispatcher.IsThreadModal; }
        }

        public LayerSearchAndMapWindow(Processes.ProcessLibrary library, Processes.LayerMap.LayerMap layerMap, Action<Processes.LayerMap.LayerMap> notifyClose)
        {
            _notifyClose = notifyClose;
            InitializeComponent();

            _vm = new LayerSearchAndMapViewModel {Library = library, LayerMap = layerMap};
            DataContext = _vm;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            if (IsModal)
            {
                DialogResult = false;
            }
            Close();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            if (IsModal)
            {
                DialogResult = true;
            }
            Close();
            // Runs after Close, and only when a callback was given. It receives the view model's
            // current LayerMap, which is the map passed to the constructor unless something
            // reassigned it.
            _notifyClose?.Invoke(_vm.LayerMap);
        }
    }
}
