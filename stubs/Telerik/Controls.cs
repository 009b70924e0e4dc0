// Stand-in for Telerik UI for WPF (not served): plain controls derived from the nearest WPF ones, with only
// the members, dependency properties and events that ProcessesGUI uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.Data.DataForm")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Data")]

namespace Telerik.Windows.Data
{
    public enum FilterOperator { IsEqualTo, IsNotEqualTo, IsLessThan, IsLessThanOrEqualTo, IsGreaterThan, IsGreaterThanOrEqualTo, StartsWith, EndsWith, Contains, DoesNotContain, IsContainedIn, IsNotContainedIn, IsNull, IsNotNull, IsEmpty, IsNotEmpty }
}

namespace Telerik.Windows.Controls
{
    public class RadButton : Button { }

    public class RadListBox : ListBox { }

    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;
        public void Execute(object parameter) => _execute(parameter);
    }

    public static class ChildrenOfTypeExtensions
    {
        /// <summary>Every descendant of the element in the visual tree that is of type T.</summary>
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T match) yield return match;
                foreach (var descendant in child.ChildrenOfType<T>()) yield return descendant;
            }
        }
    }

    /// <summary>
    /// A combo box whose SelectedItems may hold several items when AllowMultipleSelection is set. Then text search
    /// is off, so that the picked names written to Text do not select an item again.
    /// </summary>
    public class RadComboBox : ComboBox
    {
        public static readonly DependencyProperty AllowMultipleSelectionProperty = DependencyProperty.Register(
            nameof(AllowMultipleSelection), typeof(bool), typeof(RadComboBox),
            new PropertyMetadata(false, (d, e) => ((RadComboBox)d).IsTextSearchEnabled = !(bool)e.NewValue));

        private bool _syncing;

        public RadComboBox()
        {
            SelectedItems.CollectionChanged += OnSelectedItemsChanged;
        }

        public bool AllowMultipleSelection
        {
            get => (bool)GetValue(AllowMultipleSelectionProperty);
            set => SetValue(AllowMultipleSelectionProperty, value);
        }

        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        /// <summary>With multiple selection, picking an item toggles it in SelectedItems.</summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (_syncing) return;
            if (!AllowMultipleSelection)
            {
                _syncing = true;
                SelectedItems.Clear();
                if (SelectedItem != null) SelectedItems.Add(SelectedItem);
                _syncing = false;
                base.OnSelectionChanged(e);
                return;
            }
            var picked = SelectedItem;
            _syncing = true;
            SelectedItem = null;
            _syncing = false;
            if (picked == null) return;
            if (!SelectedItems.Remove(picked)) SelectedItems.Add(picked);
        }

        private void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_syncing || !AllowMultipleSelection) return;
            var removed = (IList)e.OldItems ?? new List<object>();
            var added = (IList)e.NewItems ?? new List<object>();
            Text = string.Join(", ", SelectedItems.Select(i => DisplayMemberPath == "" ? i : i?.GetType().GetProperty(DisplayMemberPath)?.GetValue(i)));
            RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent, removed, added));
        }
    }

    public enum NavigationViewDisplayMode { Minimal, Compact, Expanded }

    /// <summary>
    /// An item whose page, held in Tag, is its logical child: the page's bindings find the window's names and
    /// data whether or not it is the page showing.
    /// </summary>
    public class RadNavigationViewItem : ListBoxItem
    {
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property != TagProperty) return;
            if (e.OldValue is FrameworkElement oldPage) RemoveLogicalChild(oldPage);
            if (e.NewValue is FrameworkElement page) AddLogicalChild(page);
        }

        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = new ArrayList();
                for (var child = base.LogicalChildren; child != null && child.MoveNext();) children.Add(child.Current);
                if (Tag is FrameworkElement page) children.Add(page);
                return children.GetEnumerator();
            }
        }
    }

    /// <summary>A list of navigation items beside a content area.</summary>
    public class RadNavigationView : ListBox
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            nameof(Content), typeof(object), typeof(RadNavigationView), new PropertyMetadata(null));

        /// <summary>
        /// DisplayMode is only stored: the template above always shows the item list docked left
        /// beside the content, whereas Telerik's view collapses or widens its pane by this mode.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register(
            nameof(DisplayMode), typeof(NavigationViewDisplayMode), typeof(RadNavigationView), new PropertyMetadata(NavigationViewDisplayMode.Expanded));

        public RadNavigationView()
        {
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            var items = new FrameworkElementFactory(typeof(ItemsPresenter));
            items.SetValue(DockPanel.DockProperty, Dock.Left);
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding(nameof(Content)) { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            panel.AppendChild(items);
            panel.AppendChild(content);
            Template = new ControlTemplate(typeof(RadNavigationView)) { VisualTree = panel };
        }

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public NavigationViewDisplayMode DisplayMode
        {
            get => (NavigationViewDisplayMode)GetValue(DisplayModeProperty);
            set => SetValue(DisplayModeProperty, value);
        }
    }

    public class WindowClosedEventArgs : EventArgs
    {
        public bool? DialogResult { get; set; }
    }

    /// <summary>
    /// A window with a header; Confirm asks a yes or no question. Closing one shown with Show hides it, so that
    /// Show opens it again; one shown with ShowDialog closes and ends with its DialogResult.
    /// </summary>
    public class RadWindow : Window
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(RadWindow), new PropertyMetadata(null, (d, e) => ((Window)d).Title = e.NewValue?.ToString()));

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// Both flags write the one ResizeMode, so the last one set wins: setting
        /// HideMaximizeButton to true and then HideMinimizeButton to false leaves CanResize. In
        /// Telerik's RadWindow the two buttons are hidden independently.
        /// </summary>
        public bool HideMaximizeButton { get => ResizeMode != ResizeMode.CanResize; set => ResizeMode = value ? ResizeMode.CanMinimize : ResizeMode.CanResize; }
        public bool HideMinimizeButton { get => ResizeMode == ResizeMode.NoResize; set => ResizeMode = value ? ResizeMode.NoResize : ResizeMode.CanResize; }
        public bool IsTopmost { get => Topmost; set => Topmost = value; }
        public bool IsOpen => IsVisible;

        private bool _modal;

        /// <summary>
        /// This blocks until the window closes and returns its DialogResult; Telerik's
        /// RadWindow.ShowDialog returns at once and reports the result through its Closed event.
        /// </summary>
        public new bool? ShowDialog()
        {
            _modal = true;
            try { return base.ShowDialog(); }
            finally { _modal = false; }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (_modal || e.Cancel) return;
            e.Cancel = true;
            if (IsVisible) Hide();
        }

        /// <summary>
        /// This asks through a blocking system message box titled Confirm and calls the handler
        /// with a null sender before returning; Telerik shows its own confirm window and calls the
        /// handler when that window closes.
        /// </summary>
        public static void Confirm(object content, EventHandler<WindowClosedEventArgs> closed)
        {
            var answer = MessageBox.Show(content?.ToString(), "Confirm", MessageBoxButton.OKCancel, MessageBoxImage.Question);
            closed?.Invoke(null, new WindowClosedEventArgs { DialogResult = answer == MessageBoxResult.OK });
        }
    }
}
