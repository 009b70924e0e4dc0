/*
 * Scrolls an ItemsControl to its bottom each time items are added to its observable ItemsSource.
 * On Loaded it subscribes to the collection and takes the control's visual grandchild as its
 * ScrollViewer. On Unloaded it unsubscribes. Only Add notifications scroll, and nothing happens
 * while no ScrollViewer has been found.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Microsoft.Xaml.Behaviors;

namespace ProcessesGUI.Frameworks.WpfUtilities;
public class ScrollOnNewItem : Behavior<ItemsControl>
{
    /// <summary>
    /// Stays null until OnLoaded finds the ScrollViewer, so adds before then do not scroll.
    /// </summary>
    private ScrollViewer scrollViewer;

    protected override void OnAttached()
    {
        AssociatedObject.Loaded += OnLoaded;
        AssociatedObject.Unloaded += OnUnLoaded;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.Loaded -= OnLoaded;
        AssociatedObject.Unloaded -= OnUnLoaded;
    }

    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.Action == NotifyCollectionChangedAction.Add)
        {
            scrollViewer?.ScrollToBottom();
        }
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // A source that does not raise change notifications never triggers scrolling.
        if (AssociatedObject.ItemsSource is not INotifyCollectionChanged observableCollection)
        {
            return;
        }

        DependencyObject grandchild;

        try
        {
            observableCollection.CollectionChanged += OnCollectionChanged;
            // The ScrollViewer is taken to be the first child of the control's first visual child.
            // If the template has not produced those children, GetChild throws and the method
            // returns, although the subscription above is already in place.
            grandchild = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(AssociatedObject, 0), 0);
        }
        catch (System.ArgumentOutOfRangeException)
        {
            return;
        }

        scrollViewer = (ScrollViewer)grandchild;
    }

    private void OnUnLoaded(object sender, RoutedEventArgs e)
    {
        if (AssociatedObject.ItemsSource is not INotifyCollectionChanged observableCollection)
        {
            return;
        }

        observableCollection.CollectionChanged -= OnCollectionChanged;
    }
}
