/*
 * Code-behind for a panel that edits a LayerMap, a list of LayerPair rows, each with a Cut flag
 * and a Process. The host supplies the map, the selected process, the library and flags through
 * dependency properties. Button handlers add, delete, move and toggle rows, and assign processes
 * by calling SelectedProcess.Clone(false). The add, delete and move handlers then call
 * CheckLayerOrder to refresh the order warning. The panel also raises PropertyChanged for
 * HasFocus, SelectedLayerPair and the inverse properties CannotEditLayers and ManualLayerNumber,
 * so a host can watch them.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Processes;
using Processes.LayerMap;
using Telerik.Windows.Controls;

namespace ProcessesGUI.LayerMapping.Panel
{
    /// <summary>
    /// Interaction logic for LayerMappingPanel.xaml
    /// </summary>

    public partial class LayerMappingPanel : INotifyPropertyChanged
    {
        #region Dependency properties

        public static readonly DependencyProperty LayerMapProperty = DependencyProperty.Register(
            "LayerMap", typeof (LayerMap), typeof (LayerMappingPanel), new PropertyMetadata(default(LayerMap)));

        public static readonly DependencyProperty SelectedProcessProperty = DependencyProperty.Register(
            "SelectedProcess",  typeof(IProcess), typeof(LayerMappingPanel), new PropertyMetadata(default(IProcess)));

        /// <summary>
        /// CannotEditLayers is computed from this value and is not a dependency property. This
        /// change callback raises PropertyChanged for it by name; without that, bindings to
        /// CannotEditLayers would keep the old value.
        /// </summary>
        public static readonly DependencyProperty CanEditLayersProperty = DependencyProperty.Register(
            "CanEditLayers",  typeof(bool), typeof(LayerMappingPanel),
            new PropertyMetadata(true, (d, e) => ((LayerMappingPanel)d).OnPropertyChanged(nameof(CannotEditLayers))));

        /// <summary>
        /// Binds two-way by default, so a library set here flows back to the bound source.
        /// OnLibraryChanged also republishes it through INotifyPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ProcessLibraryProperty = DependencyProperty.Register(
            "ProcessLibrary", typeof (ProcessLibrary), typeof (LayerMappingPanel), new FrameworkPropertyMetadata(OnLibraryChanged)
            {
                BindsTwoWayByDefault = true
            });

        public static readonly DependencyProperty CanSaveToLibraryProperty = DependencyProperty.Register(
            "CanSaveToLibrary", typeof (bool), typeof (LayerMappingPanel), new PropertyMetadata(true));

        /// <summary>
        /// ManualLayerNumber is the inverse of this value, so the callback raises its change in the
        /// same way as CannotEditLayers.
        /// </summary>
        public static readonly DependencyProperty AutoNumberLayersProperty = DependencyProperty.Register(
            "AutoNumberLayers", typeof (bool), typeof (LayerMappingPanel),
            new PropertyMetadata(true, (d, e) => ((LayerMappingPanel)d).OnPropertyChanged(nameof(ManualLayerNumber))));

        /// <summary>
        /// The change callback republishes the selection through PropertyChanged. LayerSearchAndMap
        /// listens for this to refresh its layer popup's process.
        /// </summary>
        public static readonly DependencyProperty SelectedLayerPairProperty = DependencyProperty.Register(
            "SelectedLayerPair", typeof(LayerPair), typeof(LayerMappingPanel), new PropertyMetadata(SelectedLayerPairChangedCallback));

        #endregion

        /// <summary>
        /// Each read builds a new command. The parameter must be a LayerPair with a non-null
        /// Process. UpdateProcess runs only when the confirm dialog's result is true, so cancelling
        /// or closing the dialog leaves the library unchanged.
        /// </summary>
        public ICommand SaveToLibrary
        {
            get
            {
                return new DelegateCommand(o =>
                {
                    var pair = o as LayerPair;
                    if (pair != null && pair.Process != null)
                    {
                        RadWindow.Confirm("This will over write your library configuration - are you sure?", (sender, args) =>
                        {
                            if (args.DialogResult == true)
                            {
                                ProcessLibrary.UpdateProcess(pair.Process);
                            }
                        });      
                    }
                });
            }
        }


        public LayerMappingPanel()
        {
            InitializeComponent();

            // Bindings inside LayoutRoot resolve against the panel itself. The control's own
            // DataContext is left inherited, so the host's bindings on this element still use the
            // host's context.
            LayoutRoot.DataContext = this;

            LayerMapping.Loaded += LayerMappingOnLoaded;
        }

        private void btnToggleAll_Click(object sender, RoutedEventArgs e)
        {
            // Each pair's Cut is flipped on its own. A set of on, off, on becomes off, on, off; it
            // is not forced all on or all off.
            if (LayerMap != null)
            {
                foreach (var pair in LayerMap.Map)
                {
                    pair.Cut = !pair.Cut;
                }
            }
        }

        public LayerMap LayerMap
        {
            get { return (LayerMap)GetValue(LayerMapProperty); }
            set { SetValue(LayerMapProperty, value); }
        }

        public IProcess SelectedProcess
        {
            get { return (IProcess)GetValue(SelectedProcessProperty); }
            set { SetValue(SelectedProcessProperty, value); }
        }

        public bool CanEditLayers
        {
            get { return (bool)GetValue(CanEditLayersProperty); }
            set { SetValue(CanEditLayersProperty, value); }
        }
        public bool CannotEditLayers => !CanEditLayers;

        private static void OnLibraryChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var panel = sender as LayerMappingPanel;
            if (panel != null)
            {
                var library = e.NewValue as ProcessLibrary;

                if (library != null)
                {
                    panel.ProcessLibrary = library;
                    panel.OnPropertyChanged(nameof(panel.ProcessLibrary));
                }
            }
        }

        public ProcessLibrary ProcessLibrary
        {
            get { return (ProcessLibrary)GetValue(ProcessLibraryProperty); }
            set { SetValue(ProcessLibraryProperty, value); }
        }

        public bool CanSaveToLibrary
        {
            get { return (bool)GetValue(CanSaveToLibraryProperty); }
            set { SetValue(CanSaveToLibraryProperty, value); }
        }

        public bool AutoNumberLayers
        {
            get { return (bool)GetValue(AutoNumberLayersProperty); }
            set { SetValue(AutoNumberLayersProperty, value); }
        }

        public bool ManualLayerNumber => !AutoNumberLayers;

        private void BtnAddLayerMapItem_Click(object sender, RoutedEventArgs e)
        {
            LayerMap.AddNew();
            // A new row can leave the numbering out of order, so the warning binding is evaluated
            // again. When auto-numbering is on, that evaluation also renumbers the map.
            CheckLayerOrder();
        }

        private void BtnDeleteLayerMapItem_Click(object sender, RoutedEventArgs e)
        {
            var selected = LayerMapping?.SelectedItem as LayerPair;
            if (selected != null)
            {
                // The pair is removed straight from Map. CheckLayerOrder runs even when nothing
                // was selected; in that case it only refreshes the warning.
                LayerMap.Map.Remove(selected);
            }
            CheckLayerOrder();
        }

        private void btnLayerUp_Click(object sender, RoutedEventArgs e)
        {
            var selected = LayerMapping?.SelectedItem as LayerPair;
            if (selected != null)
            {
                LayerMap.MoveUp(selected);
            }
            CheckLayerOrder();
        }

        private void btnLayerDown_Click(object sender, RoutedEventArgs e)
        {
            var selected = LayerMapping?.SelectedItem as LayerPair;
            if (selected != null)
            {
                LayerMap.MoveDown(selected);
            }
            CheckLayerOrder();
        }

        /// <summary>
        /// Runs the numbering check again (LayerAutoOrderedConverter renumbers when AutoNumberLayers is on, and
        /// otherwise shows the warning): the map's own order is not one of its binding's inputs.
        /// </summary>
        private void CheckLayerOrder()
        {
            // When the warning has no MultiBinding on Visibility, the lookup returns null and
            // nothing is refreshed.
            BindingOperations.GetMultiBindingExpression(LayerOrderWarning, VisibilityProperty)?.UpdateTarget();
        }

        private void BtnPasteLayerProcess(object sender, RoutedEventArgs e)
        {
            var btn = sender as Telerik.Windows.Controls.RadButton;
            // The row's pair comes from the clicked button's Tag, not from the grid's selected
            // item.
            var pair = btn?.Tag as LayerPair;
            if (pair != null && SelectedProcess != null)
            {
                pair.Process = SelectedProcess.Clone(false);
            }
        }

        private void btnSetProcessAll_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedProcess != null && LayerMap != null)
            {
                // Clone is called once for each pair, so no single clone result is shared between
                // pairs.
                foreach (var layerPair in LayerMap.Map)
                {
                    layerPair.Process = SelectedProcess.Clone(false);
                }
            }
        }

        private void BtnSetSelectedProcess_Click(object sender, RoutedEventArgs e)
        {
            var selected = LayerMapping?.SelectedItem as LayerPair;
            if (selected != null && SelectedProcess != null)
            {
                selected.Process = SelectedProcess.Clone(false);
            }
        }


        public bool HasFocus
        {
            get { return _hasFocus; }
            // OnPropertyChanged fills in "HasFocus" as the name through CallerMemberName.
            // LayerSearchAndMap matches on that name to show or hide its layer popup.
            set
            {
                _hasFocus = value;
                OnPropertyChanged();
            }
        }

        private void LayerMappingOnLoaded(object sender, RoutedEventArgs a)
        {
            // Loaded can fire more than once, so each handler is removed before it is added again.
            // This stops focus handlers from stacking.
            LayerMapping.GotFocus -= LayerMappingOnGotFocus;
            LayerMapping.GotFocus += LayerMappingOnGotFocus;
            LayerMapping.LostFocus -= LayerMappingOnLostFocus;
            LayerMapping.LostFocus += LayerMappingOnLostFocus;
        }

        private void LayerMappingOnGotFocus(object s, RoutedEventArgs e) => HasFocus = true;

        private void LayerMappingOnLostFocus(object s, RoutedEventArgs e) => HasFocus = false;

        private bool _hasFocus;

        private static void SelectedLayerPairChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var obj = sender as LayerMappingPanel;
            obj?.OnPropertyChanged(nameof(SelectedLayerPair));
        }

        public LayerPair SelectedLayerPair
        {
            get { return (LayerPair)GetValue(SelectedLayerPairProperty); }
            set { SetValue(SelectedLayerPairProperty, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the name when this is called from a property setter. The
        /// dependency property callbacks pass their names explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
