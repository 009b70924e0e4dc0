/*
 * Stand-alone extension helpers for collections and strings: emptying a ConcurrentBag, finding an
 * item of a subtype, grouping and splitting sequences, default-filled lists, minimum search, and
 * in-place edits of ObservableCollection that keep the same instance so its subscribers stay
 * attached. They share no state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZebraUtilities.LinqExtensions
{
    public static class Extensions
    {
        /// <summary>
        /// Takes items until IsEmpty; items other threads add meanwhile are taken too.
        /// </summary>
        public static void Clear<T>(this ConcurrentBag<T> bag)
        {
            while (!bag.IsEmpty)
            {
                bag.TryTake(out _);
            }
        }

        /// <summary>
        /// Stops at the first item that is a K; with none, found is default(K). Null items never
        /// match.
        /// </summary>
        public static bool ContainsType<T, K>(this IEnumerable<T> items, out K found)
            where K : T
        {
            foreach (var item in items)
            {
                if (item is K)
                {
                    found = (K)item;
                    return true;
                }
            }

            found = default(K);
            return false;
        }

        /// <summary>
        /// Keeps the first item per key, in first-appearance order; evaluation is deferred until
        /// enumerated.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> property)
        {
            return items.GroupBy(property).Select(x => x.First());

        }

        /// <summary>
        /// Passing items go left and the others right, both in input order; 1..5 with an even test
        /// gives ([2,4], [1,3,5]).
        /// </summary>
        public static (List<T> left, List<T> right) DivideWhere<T>(this IEnumerable<T> list, Func<T, bool> test)
        {
            var left = new List<T>();
            var right = new List<T>();
            foreach (var item in list)
            {
                if (test(item))
                {
                    left.Add(item);
                }
                else
                {
                    right.Add(item);
                }
            }

            return (left, right);
        }

        /// <summary>
        /// Count equals length at once, so indexes are usable, e.g. 3 for int gives [0,0,0]; a
        /// negative length throws.
        /// </summary>
        public static List<T> EmptyList<T>(int length)
        {
            var list = new List<T>(length);
            for (int i = 0; i < length; i++)
            {
                list.Add(default(T));
            }

            return list;
        }



        /// <summary>
        ///     Finds the last matching item of a collection.
        /// </summary>
        /// <param name="list">This list.</param>
        /// <param name="test">Test to run on each item, starting at the end and working its way forward.</param>
        /// <typeparam name="T">Type of list.</typeparam>
        public static int LastIndexOf<T>(this Collection<T> list, Predicate<T> test)
        {
            // Returns -1 when nothing matches or the list is empty.
            for (var i = list.Count - 1; i >= 0; i--)
            {
                if (test(list[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        ///     From a set of items and a delegate for picking a value of type R given
        ///     a type T, select the first item in items for which selector(item) gives
        ///     the lowest value.
        /// </summary>
        /// <param name="comparer">
        ///     An IComparer{R} for comparing values selected by the delegate.
        ///     This may be null, in which case the default comparer for R
        ///     is used.
        /// </param>
        public static (T t, R r) MinBy<T, R>(this List<T> items, Func<T, R> selector, IComparer<R> comparer = null)
        {
            // An empty list gives (default(T), default(R)), which looks the same as a real minimum
            // equal to those defaults.
            if (!items.Any())
                return default((T, R));

            comparer = comparer ?? Comparer<R>.Default;
            var min = items[0];
            var minVal = selector(min);
            foreach (var item in items.Skip(1))
            {
                var val = selector(item);
                // Strict greater-than keeps the earliest of tied items; values 3, 1, 1 pick the
                // second item.
                if (comparer.Compare(minVal, val) > 0)
                {
                    minVal = val;
                    min = item;
                }
            }

            return (min, minVal);
        }

        /// <summary>
        /// For an empty list this is default(T).
        /// </summary>
        public static T MinItem<T, R>(this List<T> items, Func<T, R> selector, IComparer<R> comparer = null)
        {
            var pair = MinBy(items, selector, comparer);
            return pair.Item1;
        }



        /// <summary>
        /// Pushes in enumeration order, so 1, 2, 3 leaves 3 on top.
        /// </summary>
        public static void PushAll<T>(this Stack<T> stack, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                stack.Push(item);
            }
        }

        public static int RemoveWhere<T>(this ObservableCollection<T> items, Predicate<T> test)
        {
            var removed = 0;
            // Runs backwards, so RemoveAt never shifts an index still to be visited; each removal
            // raises its own change event.
            for (var i = items.Count - 1; i >= 0; i--)
            {
                if (test(items[i]))
                {
                    items.RemoveAt(i);
                    ++removed;
                }
            }

            return removed;
        }

        /// <summary>
        ///     Sort an ObservableCollection, in-place. 
        ///     Re-use in particular cases and retain any subscribers to an ObservableCollection.CollectionChanged event.
        ///     This method does not use recursion and so avoids stack overflow. This method is particularly useful
        ///     for a UI View where no currently sorted item changes, but items are added.
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <typeparam name="K">key type</typeparam>
        /// <param name="collection">a collection of type T</param>
        /// <param name="keySelector">the defining key parameter of T, on which the collection is sorted</param>
        public static void SortInPlaceOn<T, K>(this ObservableCollection<T> collection,
            Func<T, K> keySelector)
        {
            // Sorted by key, then by original index, so items with equal keys keep their relative
            // order.
            var sortedCopy = collection
                .Select((t, i) => new { t, i })
                .OrderBy(pair => keySelector(pair.t))
                .ThenBy(e => e.i)
                .Select(e => e.t)
                .ToList();

            // Moves items within the same instance instead of replacing it; each IndexOf scan
            // makes the loop quadratic in the item count. The scan starts at i, so an equal item
            // already placed before i stays there.
            for (int i = 0; i < sortedCopy.Count; i++)
                collection.Move(collection.Skip(i).ToList().IndexOf(sortedCopy[i]) + i, i);
        }

        /// <summary>
        /// Each key maps to its items in input order, e.g. words by first letter give a -&gt;
        /// [apple, avocado]; a null key throws in ToDictionary.
        /// </summary>
        public static Dictionary<TK, List<TV>> ToDictionaryBy<TK, TV>(
            this IEnumerable<TV> enumerable, Func<TV, TK> id)
        {
            return enumerable.GroupBy(id).ToDictionary(g => g.Key, g => g.ToList());
        }

        public static bool Contains(this string source, string toCheck, bool matchCase)
        {
            // Culture-invariant search, exact or case-insensitive; a null source gives false
            // because the lifted comparison with null is false, and an empty toCheck gives true.
            return source?.IndexOf(toCheck, matchCase? System.StringComparison.InvariantCulture : System.StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

    }
}
