/*
 * Keeps a RadListBox's selection and a bound INotifyCollectionChanged collection in step both
 * ways, matching items by runtime type rather than by identity. Setting the attached property
 * hooks the list's SelectionChanged and the collection's CollectionChanged events, files the list
 * under that collection in a static registry, then pushes the collection's current items into the
 * list's selection. The registry holds the lists weakly, so a closed window's lists are released
 * even when the attached property is never reset. Changes the user makes in the list are copied
 * into the collection. Changes to the collection are pushed to every list registered under it,
 * with a static flag stopping those pushes from being echoed back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;


namespace ProcessesGUI.Frameworks.WpfUtilities;
public static class ListViewSelectionSynchronizationByType
{
    /// <summary>
    /// Attached property with a null default; every change of its value runs
    /// OnSelectedItemsChanged, which rewires the events and the registry.
    /// </summary>
    public static readonly DependencyProperty SelectedItemsProperty =
        DependencyProperty.RegisterAttached("SelectedItems", typeof(INotifyCollectionChanged),
                                            typeof(ListViewSelectionSynchronizationByType),
                                            new PropertyMetadata(null, OnSelectedItemsChanged));

    /// <summary>
    /// Each entry pairs a weak reference to a bound collection with weak references to the lists
    /// bound to it, so one collection can drive several lists. Lookups scan the entries in order
    /// and compare by reference.
    /// </summary>
    private static readonly List<Tuple<WeakReference, List<WeakReference>>> collectionToListBoxes
        = new List<Tuple<WeakReference, List<WeakReference>>>();

    /// <summary>
    /// True while selection is being pushed into the lists, so ListBox_SelectionChanged ignores
    /// the events that push raises and does not write the same items back into the collection.
    /// </summary>
    private static bool isSyncingSelection;


    public static INotifyCollectionChanged GetSelectedItems(DependencyObject obj) =>
        (INotifyCollectionChanged) obj.GetValue(SelectedItemsProperty);

    public static void SetSelectedItems(DependencyObject obj, INotifyCollectionChanged value) =>
        obj.SetValue(SelectedItemsProperty, value);

    private static void OnSelectedItemsChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
    {
        // The target must be a RadListBox, or this cast throws.
        RadListBox listBox = (RadListBox)target;

        // The old collection is unhooked before the new one is hooked, so a list never listens to
        // two collections at once.
        if (args.OldValue is INotifyCollectionChanged collection)
        {
            listBox.SelectionChanged -= ListBox_SelectionChanged;

            collection.CollectionChanged -= SelectedItems_CollectionChanged;

            RemoveAssociation(collection, listBox);

            // With no new collection, the old items are deselected by type here; the list's
            // SelectionChanged is already unhooked, so nothing is written back.
            if (args.NewValue == null)
            {
                SyncSelection(listBox, (IEnumerable)collection, null);
            }
        }

        if (args.NewValue is INotifyCollectionChanged newCollection)
        {
            listBox.SelectionChanged += ListBox_SelectionChanged;

            newCollection.CollectionChanged += SelectedItems_CollectionChanged;

            AddAssociation(newCollection, listBox);

            // Deselects by type whatever the old value held, then selects the new collection's
            // items. For example, if the old collection held an A and the new one holds a B, the
            // list drops its A-typed selection and selects its first B-typed item.
            OnSelectedItemsChanged(
                                   newCollection,
                                   args.OldValue as IEnumerable,
                                   (IEnumerable)newCollection);
        }
    }

    private static void AddAssociation(INotifyCollectionChanged collection, RadListBox listBox) =>
        GetOrCreateListBoxes(collection).Add(new WeakReference(listBox));

    /// <summary>
    /// Walks the registry backwards so that RemoveAt does not shift unvisited entries. It drops
    /// entries that have no lists left or whose collection has been collected.
    /// </summary>
    private static void CleanUp()
    {
        for (int index = collectionToListBoxes.Count - 1; index >= 0; index--)
        {
            bool targetIsAlive = collectionToListBoxes[index].Item1.IsAlive;

            if (collectionToListBoxes[index].Item2.Count == 0 || !targetIsAlive)
            {
                collectionToListBoxes.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// Returns the list set for this exact collection instance. If there is none, it adds an empty
    /// entry, which CleanUp later removes.
    /// </summary>
    private static List<WeakReference> GetOrCreateListBoxes(INotifyCollectionChanged collection)
    {
        for (int index = 0; index < collectionToListBoxes.Count; index++)
        {
            if (ReferenceEquals(collectionToListBoxes[index].Item1.Target, collection))
            {
                return collectionToListBoxes[index].Item2;
            }
        }

        collectionToListBoxes.Add(
                                  new Tuple<WeakReference, List<WeakReference>>(
                                       new WeakReference(collection),
                                       new List<WeakReference>()));

        return collectionToListBoxes[collectionToListBoxes.Count - 1].Item2;
    }

    /// <summary>
    /// The bound collection must also implement IList, because the list's removals and additions
    /// are applied to it directly, removals first.
    /// </summary>
    private static void ListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs args)
    {
        if (isSyncingSelection)
            return;

        var selectedItems = (IList)GetSelectedItems((RadListBox)sender);

        foreach (object item in args.RemovedItems)
            selectedItems.Remove(selectedItems.Cast<object>().FirstOrDefault(s => s.GetType() == item.GetType()));

        foreach (object item in args.AddedItems)
            selectedItems.Add(item);
    }

    /// <summary>
    /// Shared by the initial binding and by later collection changes; every list bound to the
    /// collection gets the same old and new items.
    /// </summary>
    private static void OnSelectedItemsChanged(
        INotifyCollectionChanged collection,
        IEnumerable oldItems,
        IEnumerable newItems)
    {
        isSyncingSelection = true;

        foreach (RadListBox listBox in GetOrCreateListBoxes(collection).Select(g => g.Target).OfType<RadListBox>())
        {
            SyncSelection(listBox, oldItems, newItems);
        }

        isSyncingSelection = false;
    }

    /// <summary>
    /// Deselection runs before selection, so a type present in both the old and the new items ends
    /// up selected.
    /// </summary>
    internal static void SyncSelection(RadListBox listBox, IEnumerable oldItems, IEnumerable newItems)
    {
        if (oldItems != null)
        {
            SetItemsSelection(listBox, oldItems, false);
        }

        if (newItems != null)
        {
            SetItemsSelection(listBox, newItems, true);
        }
    }

    private static void RemoveAssociation(INotifyCollectionChanged collection, RadListBox listBox)
    {
        List<WeakReference> listBoxes = GetOrCreateListBoxes(collection);

        listBoxes.RemoveAll(g => !g.IsAlive || ReferenceEquals(g.Target, listBox));

        // CleanUp runs only when this collection's last list has been detached or released.
        if (listBoxes.Count == 0)
        {
            CleanUp();
        }
    }

    /// <summary>
    /// A Reset notification carries neither old nor new items, so it changes no list selection.
    /// </summary>
    private static void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
    {
        OnSelectedItemsChanged(
                               (INotifyCollectionChanged)sender,
                               args.OldItems,
                               args.NewItems);
    }

    /// <summary>
    /// Matching is by type. An item counts as selected if any selected entry has its runtime type,
    /// and the entry toggled is the first item in Items with that type. For example, with Items
    /// [Foo#1, Foo#2, Bar] and nothing selected, selecting Foo#2 selects Foo#1.
    /// </summary>
    private static void SetItemsSelection(RadListBox listBox, IEnumerable items, bool shouldSelect)
    {
        foreach (object item in items)
        {
            bool currentlySelected = listBox.SelectedItems.Cast<object>().Any(
                     selectedItem => selectedItem.GetType() == item.GetType());

            object itemToSelect = listBox.Items.Cast<object>().FirstOrDefault(
                     i => i.GetType() == item.GetType());

            if (shouldSelect && !currentlySelected)
            {
                listBox.SelectedItems.Add(itemToSelect);
            }
            else if (currentlySelected && !shouldSelect)
            {
                listBox.SelectedItems.Remove(itemToSelect);
            }
        }
    }
}
