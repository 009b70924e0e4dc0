/*
 * Code-behind for a control that combines a process search panel with a LayerMappingPanel and
 * passes a library, layer map and update command through dependency properties. It creates two
 * ProcessesPopup instances. One follows the search panel's focus and selected process; the other
 * follows the mapping panel's focus and selected layer pair. A TourController, built from a fixed
 * list of four steps, is started through StartProcessTour.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ProcessesGUI.Frameworks.TourGUI;
using ProcessesGUI.ProcessEditor;
using Microsoft.Xaml.Behaviors.Core;
using Processes;
using Processes.LayerMap;
using Visibility = System.Windows.Visibility;

namespace ProcessesGUI.LayerMapping.SearchAndMap
{
    /// <summary>
    /// Interaction logic for LayerSearchAndMap.xaml
    /// </summary>
    public partial class LayerSearchAndMap : UserControl, INotifyPropertyChanged
    {
        #region Dependency properties

        /// <summary>
        /// Binds two-way by default. OnLibraryChanged republishes a non-null new library through
        /// PropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ProcessLibraryProperty = DependencyProperty.Register(
            "ProcessLibrary", typeof (ProcessLibrary), typeof (LayerSearchAndMap), new FrameworkPropertyMetadata(OnLibraryChanged)
            {
                BindsTwoWayByDefault = true
            });

        public static readonly DependencyProperty LayerMapProperty = DependencyProperty.Register(
            "LayerMap", typeof (LayerMap), typeof (LayerSearchAndMap), new PropertyMetadata(default(LayerMap)));

        public static readonly DependencyProperty UpdateLayersCommandProperty = DependencyProperty.Register(
            "UpdateLayersCommand", typeof (ICommand), typeof (LayerSearchAndMap), new PropertyMetadata(default(ICommand)));

        #endregion

        /// <summary>
        /// Steps have SequenceIndex 0 to 3. The first step disables going back and the last
        /// disables going forward. Each step points at a named element of this control.
        /// </summary>
        private List<GuidedTourStep> GetTourSteps()
        {
            return new List<GuidedTourStep>
            {
                new GuidedTourStep
                {
                    IsPreviousStepEnabled = false,
                    SequenceIndex = 0,
                    Title = "Welcome",
                    Description = "The Configure tab allows you to assign Processes to the layers of your design.",
                    PlacementTarget = FindProcesses
                },
                new GuidedTourStep
                {
                    SequenceIndex = 1,
                    Title = "Finding a process",
                    Description = "All your saved processes are shown here. When you select a configuration you would like to apply, a popup will appear, allowing you to view it's default settings",
                    PlacementTarget = FindProcesses
                },
                new GuidedTourStep
                {
                    SequenceIndex = 2,
                    Title = "Applying to layers",
                    Description = "After selecting a configuration, select a layer you wish to apply it to by pressing the paintbrush icon on that layer. Toggle a layer to avoid cutting it.",
                    PlacementTarget = LayersBox
                },
                new GuidedTourStep
                {
                    SequenceIndex = 3,
                    Title = "Process options",
                    Description = "You can modify the options on your processes on a per-layer basis by clicking on a layer that has a configuration attached to it.",
                    PlacementTarget = LayersBox,
                    IsNextStepEnabled = false
                }

            };
        }

        public ICommand StartProcessTour
            => new ActionCommand(() =>
            {
                _tour.StartGuidedTour();
            });

        public LayerSearchAndMap()
        {
            InitializeComponent();

            // Inner bindings resolve against the control itself, while the control's own
            // DataContext stays inherited for the host's bindings.
            LayoutRoot.DataContext = this;

            // GetTourSteps reads named elements, so it must run after InitializeComponent has
            // assigned them.
            _tour = new TourController(this, GetTourSteps(), false);

            // WirePopUp subscribes to the child panels created by InitializeComponent, so it must
            // also come after that call.
            WirePopUp();
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void WirePopUp()
        {
            // Both popups get a delegate instead of the library. Each call to the delegate reads
            // ProcessLibrary at that moment, so a later library change is picked up.
            LibraryPopup = new ProcessesPopup(this, false, () => ProcessLibrary);

            LayerPopup = new ProcessesPopup(this, true, () => ProcessLibrary);

            ProcessSearchPanel.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(ProcessSearchPanel.HasFocus))
                {
                    // The library popup is open exactly while the search panel has focus.
                    LibraryPopup.ShowWindow = ProcessSearchPanel.HasFocus;
                }

                if (args.PropertyName == nameof(ProcessSearchPanel.SelectedProcess))
                {
                    LibraryPopup.Process = ProcessSearchPanel.SelectedProcess;
                }
            };

            LayerMappingPanel.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(LayerMappingPanel.HasFocus))
                {
                    // The process is refreshed before ShowWindow is set. The popup then opens only
                    // when the panel has focus and the selected pair has a process; a pair without
                    // one keeps it closed.
                    LayerPopup.Process = LayerMappingPanel.SelectedLayerPair?.Process;
                    LayerPopup.ShowWindow = LayerMappingPanel.HasFocus && LayerPopup.Process != null;
                }

                if (args.PropertyName == nameof(LayerMappingPanel.SelectedLayerPair))
                {
                    // A selection change updates only the process. Whether the popup is shown
                    // waits for the next focus change.
                    LayerPopup.Process = LayerMappingPanel.SelectedLayerPair?.Process;
                }
            };
        }

        /// <summary>
        /// Assigned in WirePopUp, which the constructor calls.
        /// </summary>
        private ProcessesPopup LibraryPopup;
        private ProcessesPopup LayerPopup;
        private readonly TourController _tour;

        private static void OnLibraryChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as LayerSearchAndMap;
            if (control != null)
            {
                var library = e.NewValue as ProcessLibrary;

                // A null new value is ignored. Assigning the instance the property already holds
                // does not change its value. The raise lets INotifyPropertyChanged listeners see
                // the new library.
                if (library != null)
                {
                    control.ProcessLibrary = library;
                    control.OnPropertyChanged(nameof(control.ProcessLibrary));
                }
            }
        }

        public ProcessLibrary ProcessLibrary
        {
            get { return (ProcessLibrary)GetValue(ProcessLibraryProperty); }
            set { SetValue(ProcessLibraryProperty, value); }
        }

        public LayerMap LayerMap
        {
            get { return (LayerMap)GetValue(LayerMapProperty); }
            set { SetValue(LayerMapProperty, value); }
        }

        public ICommand UpdateLayersCommand
        {
            get { return (ICommand)GetValue(UpdateLayersCommandProperty); }
            set { SetValue(UpdateLayersCommandProperty, value); }
        }
    }
}
