/*
 * Provides a search panel over a process library. The user picks tags per tag type and picks
 * tools, and the panel fills SearchResults with the processes that match every chosen criterion.
 * The results grid has columns rebuilt from the library's tag types. Changes to the library, its
 * processes or its tag types re-run the search or rebuild the columns, through collection-change
 * handlers that move with the library. A clearing flag silences the selection handlers while Clear
 * Filters resets every selector, so the search runs once afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using TorvaRen;
using Processes;
using Processes.Tools;
using ProcessesGUI.Frameworks.TelerikExtensions;
using ProcessesGUI.Frameworks.WpfUtilities;
using Telerik.Windows.Controls;
using EvteTro.LinqExtensions;

namespace ProcessesGUI.ProcessSearch
{
    /// <summary>
    /// Interaction logic for ProcessSearchPanel.xaml
    /// </summary>
    public partial class ProcessSearchPanel : UserControl, INotifyPropertyChanged
    {
        #region Public properties

        /// <summary>
        /// Each read builds a new command whose parameter must be the grid. The selected process is
        /// removed from the library only when that grid isn't read-only, and the removal reaches
        /// the results through ProcessesChanged.
        /// </summary>
        public ICommand DeleteProcessRespectReadOnly
        { 
            get
            {
                return new DelegateCommand(o =>
                {
                    var grid = o as RadGridView;
                    if (grid != null && !grid.IsReadOnly)
                    {
                        var process = grid.SelectedItem as IProcess;
                        if (process != null)
                        {
                            ProcessLibrary?.Processes?.Remove(process);
                        }
                    }

                });    
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                _isReadOnly = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shows columns in the search results listing for each of the top-level tags defined in the assigned
        /// process library
        /// </summary>
        public bool ShowTagColumns
        {
            get
            {
                return _showTagColumns;
            }
            set
            {
                _showTagColumns = value;
                OnPropertyChanged();
                // Toggling rebuilds the columns at once, adding or dropping the tag columns.
                AssignDataBindings(ProcessSearchGrid);
            }
        }
        #endregion

        #region -- View Options --

        private bool _isReadOnly = true;

        #endregion
        #region -- View Options --

        private bool _showTagColumns;

        #endregion

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// Maps a tag type id to the tags chosen for it; an empty list means no restriction for
        /// that type.
        /// </summary>
        public readonly Dictionary<string, List<ITag>> SearchDictionary = new Dictionary<string, List<ITag>>();

        /// <summary>
        /// The same collection instance is cleared and refilled on each search, so anything bound
        /// to it keeps seeing the current results.
        /// </summary>
        public ObservableCollection<IProcess> SearchResults { get; set; } = new ObservableCollection<IProcess>();


        public ProcessSearchPanel()
        {
            InitializeComponent();
            // Bindings under LayoutRoot resolve against the panel itself.
            LayoutRoot.DataContext = this;
            AssignDataBindings(ProcessSearchGrid);
            UpdateSearchCriteria();
            ProcessSearchGrid.Loaded += ProcessSearchGridOnLoaded;
        }

        private void AssignDataBindings(RadGridView grid)
        {
            // Columns are rebuilt from scratch on each call: Name sized to its content,
            // Description taking the remaining width, then one column per tag type.
            grid.Columns.Clear();
            grid.Columns.AddRange(new[]
            {
                new GridViewDataColumn() {DataMemberBinding = new Binding("Name"), Width = new GridViewLength(1, GridViewLengthUnitType.Auto)},
                new GridViewDataColumn() {DataMemberBinding = new Binding("Description"), Width = new GridViewLength(1, GridViewLengthUnitType.Star)},
            });
            
            if (ShowTagColumns && ProcessLibrary != null)
            {
                // Each tag column binds to the whole process row and uses TagsForTagTypeConverter
                // to pick out that type's id collection. The combo box lists the tag type's tags
                // by name.
                grid.Columns.AddRange(ProcessLibrary.TagTypes.Select(tt => new MultiSelectionGridViewComboBoxColumn
                {
                    DataMemberBinding = new Binding()
                    {
                        Converter = new TagsForTagTypeConverter(tt)
                    },
                    Header = tt.Name,
                    Width = 150,
                    ItemsSource = tt.Values,
                    DisplayMemberPath = "Name",
                    FilterMemberPath = "Name",
                    SortMemberPath = "Name",
                    ListValueConvertor = o => (o as ITag)?.Id ?? string.Empty,
                    ListValueDisplayConvertor = value =>
                    {
                        // Turns a stored id back into its tag's name by a linear search, showing
                        // "?" for an id that is not among the type's values.
                        var id = value.ToString();
                        foreach (var tag in tt.Values)
                        {
                            if (tag.Id == id)
                            {
                                return tag.Name;
                            }
                        }
                        return "?";
                    }
                }));
            }

            ProcessSearchGrid.UpdateLayout();
        }

        #region Dependency property ProcessLibrary

        public static readonly DependencyProperty ProcessLibraryProperty = DependencyProperty.Register(
            "ProcessLibrary", typeof(ProcessLibrary), typeof(ProcessSearchPanel), new PropertyMetadata(OnLibraryChanged));

        private static void OnLibraryChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var panel = sender as ProcessSearchPanel;
            if (panel != null)
            {
                panel.UpdateSearchCriteria();
                panel.AssignDataBindings(panel.ProcessSearchGrid);
                // Handlers move from the old library to the new one, so events from a replaced
                // library no longer refresh this panel.
                if (e.OldValue is ProcessLibrary oldLibrary)
                {
                    oldLibrary.Processes.CollectionChanged -= panel.ProcessesChanged;
                    oldLibrary.TagTypes.CollectionChanged -= panel.TagTypesChanged;
                }
                if (panel.ProcessLibrary != null)
                {
                    panel.ProcessLibrary.Processes.CollectionChanged += panel.ProcessesChanged;
                    panel.ProcessLibrary.TagTypes.CollectionChanged += panel.TagTypesChanged;
                }
            }
        }

        private void ProcessesChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            UpdateSearchCriteria();
        }

        private void TagTypesChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            AssignDataBindings(ProcessSearchGrid);
        }

        public ProcessLibrary ProcessLibrary
        {
            get { return (ProcessLibrary)GetValue(ProcessLibraryProperty); }
            set
            {
                // SetValue already triggers OnLibraryChanged, so both refreshes run again here.
                SetValue(ProcessLibraryProperty, value);
                UpdateSearchCriteria();
                AssignDataBindings(ProcessSearchGrid);
            }
        }
        #endregion

        #region Dependency property SelectedProcess

        public static readonly DependencyProperty SelectedProcessProperty = DependencyProperty.Register(
            "SelectedProcess", typeof(IProcess), typeof(ProcessSearchPanel), new PropertyMetadata(OnSelectedProcessChanged));

        private static void OnSelectedProcessChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var panel = sender as ProcessSearchPanel;
            if (panel != null)
            {
                // Passes the dependency property change on to INotifyPropertyChanged listeners.
                panel.OnPropertyChanged(nameof(panel.SelectedProcess));
            }
        }

        public IProcess SelectedProcess
        {
            get { return (IProcess)GetValue(SelectedProcessProperty); }
            set { SetValue(SelectedProcessProperty, value); }
        }
        #endregion

        private void SearchSelectorChanged(object sender, SelectionChangedEventArgs e)
        {
            // Don't react if a filter is being cleared...
            if (_clearingFilters)
            {
                return;
            }

            var combobox = sender as RadComboBox;
            if (combobox != null)
            {
                // The combo box's Tag holds the id of the tag type it filters, and a blank id
                // makes the change be ignored.
                var tagTypeId = combobox.Tag.ToString();
                if (string.IsNullOrWhiteSpace(tagTypeId))
                {
                    return;
                }

                var selectedTags = combobox.SelectedItems.OfType<ITag>().ToList();
                // Replaces the previous choice for this tag type. Deselecting everything leaves an
                // empty list, which no longer filters.
                SearchDictionary[tagTypeId] = selectedTags;
                UpdateSearchCriteria();
            }
        }

        private void SearchToolBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateSearchCriteria();
        }


        public void UpdateSearchCriteria()
        {
            // Ignore if filters are being cleared...
            if (_clearingFilters)
            {
                return;
            }

            if (ProcessLibrary == null)
            {
                return;
            }

            // The filters are chained lazily and evaluated once, by ToList at the end.
            IEnumerable<IProcess> result = ProcessLibrary.Processes;

            foreach (var filter in SearchDictionary)
            {
                var acceptableTagIds = filter.Value.Select(t => t.Id).ToList();

                // Within one tag type a process passes if it shares any tag id with the chosen
                // ones, and across tag types every filter must pass. For example, colour {red,
                // blue} with size {large} keeps a process tagged red and large, but drops a blue
                // one that has no size entry. A process without the tag type key fails that filter
                // unless the chosen list is empty.
                result = result.Where(c => !filter.Value.Any() || (c.Tags.ContainsKey(filter.Key) && c.Tags[filter.Key].AnyItemsInCommonWith(acceptableTagIds)));
            }

            // With tools selected, only processes whose Tool equals one of those tools' numbers
            // remain; with no selection, any tool passes.
            if (SearchToolBox.SelectedItems.Count > 0)
            {
                var toolIds = new List<CommonToolIds>();
                foreach (var item in SearchToolBox.SelectedItems)
                {
                    var tool = item as ITool;
                    if (tool != null)
                    {
                        toolIds.Add(tool.ToolNumber);
                    }
                }
                result = result.Where(c => toolIds.Contains(c.Tool));
            }

            SearchResults.Clear();
            SearchResults.AddRange(result.ToList());
        }

        public ICommand ClearFiltersCommand
        {
            get
            {
                return new DelegateCommand( _ =>
                {
                    // The dictionary is emptied first, so the final search sees no tag filters.
                    SearchDictionary.Clear();

                   // While the flag is set, the selection handlers and UpdateSearchCriteria return
                   // early, so clearing the selectors triggers no partial searches. The single
                   // call made after the flag is reset applies the cleared state.
                   _clearingFilters = true;
                    foreach (var combobox in SearchTagTypeLabels.ChildrenOfType<RadComboBox>())
                    {
                        combobox.SelectedItems.Clear();
                    }
                    SearchToolBox.SelectedItems.Clear();
                    _clearingFilters = false;
                    UpdateSearchCriteria();
                });
            }
        }

        /// <summary>
        /// Utility to determine if a process is selected because the focus is on a grid containing process definitions.
        /// </summary>
        public bool HasFocus
        {
            get
            {
                return _hasFocus;
            }
            set
            {
                _hasFocus = value;
                OnPropertyChanged();
            }
        }

        private bool _clearingFilters = false;
        private bool _hasFocus;


        private void ProcessSearchGridOnLoaded(object sender, RoutedEventArgs a)
        {
            // Each handler is removed before it is added, so the grid still has exactly one of
            // each if Loaded fires more than once.
            ProcessSearchGrid.GotFocus -= ProcessSearchGridOnGotFocus;
            ProcessSearchGrid.GotFocus += ProcessSearchGridOnGotFocus;
            ProcessSearchGrid.LostFocus -= ProcessSearchGridOnLostFocus;
            ProcessSearchGrid.LostFocus += ProcessSearchGridOnLostFocus;
        }

        private void ProcessSearchGridOnGotFocus(object s, RoutedEventArgs e)
        {
            HasFocus = true;
        }

        private void ProcessSearchGridOnLostFocus(object s, RoutedEventArgs e)
        {
            HasFocus = false;
        }
    }

    internal class TagsForTagTypeConverter : IValueConverter
    {
        private readonly ITagType _tagType;

        public TagsForTagTypeConverter(ITagType tagType)
        {
            _tagType = tagType;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is the grid row's process, and anything else gets an empty list.
            var process = value as IProcess;
            if (process != null)
            {
                if (process.Tags.TryGetValue(_tagType.Id, out var tags))
                {
                    return tags;
                }
                // A process without an entry for this tag type gets a new empty id collection,
                // which is added to its Tags and returned. Later reads of the cell then return
                // that same stored collection.
                var newTags = new ObservableCollection<string>();
                process.Tags.Add(_tagType.Id, newTags);
                return newTags;

            }
            return new List<ITag>();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
