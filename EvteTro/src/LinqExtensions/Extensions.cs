using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace EvteTro.LinqExtensions {
	public class ConcurrentUniqueIdentifier<T> {
		private readonly ConcurrentDictionary<T, int> _dictionary = new ConcurrentDictionary<T, int>();
		private readonly SemaphoreSlim _sema = new SemaphoreSlim(1, 1);

		private int _id;

		public int For(T item) {
			//Really - only works for ByRef objects
			if (_dictionary.TryGetValue(item, out var id)) return id;

			try {
				_sema.Wait();
				return _dictionary.TryAdd(item, _id + 1) ? ++_id : _dictionary[item];
			}
			finally {
				_sema.Release();
			}
		}
	}

	public static class Extensions {
		/// <summary>
		///     Tells you if a double is in range wrt a given tollerance
		/// </summary>
		/// <param name="value"></param>
		/// <param name="min"></param>
		/// <param name="max"></param>
		/// <param name="tolerance"></param>
		/// <returns></returns>
		public static bool IsInRange(this double value, double min, double max, double tolerance) {
			return value >= (min - tolerance) && value <= (max + tolerance);
		}


		public static void MakeInRange(this ref double value, double min, double max) {
			value = value < min ? min : value > max ? max : value;
		}

		/// <summary>
		///     Clears the underlying stuff in the ConcurrentBag efficiently
		/// </summary>
		/// <param name="bag">Collection of data</param>
		/// <typeparam name="T">The type of the data</typeparam>
		public static void Clear<T>(this ConcurrentBag<T> bag) {
			while (!bag.IsEmpty) {
				bag.TryTake(out _);
			}
		}

		public static bool ContainsType<T, K>(this IEnumerable<T> items, out K found) where K : T {
			foreach (var item in items) {
				if (item is K match) {
					found = match;
					return true;
				}
			}

			found = default;
			return false;
		}

		public static bool AnyItemsInCommonWith<T>(this IEnumerable<T> items, IEnumerable<T> others) {
			return items.Intersect(others).Any();
		}

		public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> property) {
			return items.GroupBy(property).Select(x => x.First());
		}


		/// <summary>
		///     Returns all items that satisfy the test, or do not
		/// </summary>
		/// <param name="list">The items to test</param>
		/// <param name="test">Use to split the list into two sets</param>
		/// <typeparam name="T">Type of the list items</typeparam>
		/// <returns>Two lists - one with all items that satisfied the test, the other with everythign else</returns>
		public static (List<T> Yes, List<T> No) DivideWhere<T>(this IEnumerable<T> list, Func<T, bool> test) {
			var yesses = new List<T>();
			var nos = new List<T>();

			foreach (var item in list) {
				if (test(item)) yesses.Add(item);
				else nos.Add(item);
			}

			return (yesses, nos);
		}

		public static List<T> EmptyList<T>(int length) {
			var list = new List<T>(length);
			// This is safe to do because we currently don't have any sparse Lists - all items are always present
			for (var i = 0; i < length; i++) list.Add(default);


			return list;
		}

		public static int LastIndexOf<T>(this Collection<T> list, Predicate<T> test) {
			for (var i = list.Count - 1; i >= 0; i--)
				if (test(list[i]))
					return i;
			return -1;
		}

		public static (T item, R minimizer) MinBy<T, R>(this List<T> items, Func<T, R> selector, IComparer<R> comparer = null) { return items.MinMaxBy(selector, true, comparer); }

		public static (T item, R minimizer) MaxBy<T, R>(this List<T> items, Func<T, R> selector, IComparer<R> comparer = null) { return items.MinMaxBy(selector, false, comparer); }

		public static T MinItem<T, R>(this List<T> items, Func<T, R> selector, IComparer<R> comparer = null) { return items.MinMaxBy(selector, true, comparer).Item1; }

		public static T MaxItem<T, R>(this List<T> items, Func<T, R> selector, IComparer<R> comparer = null) { return items.MinMaxBy(selector, false, comparer).Item1; }

		private static (T item, R minimizer) MinMaxBy<T, R>(this List<T> items, Func<T, R> selector, bool min, // or max
			IComparer<R> comparer = null) {
			if (!items.Any()) return (default, default);

			comparer = comparer ?? Comparer<R>.Default;

			var minimum = items[0];
			var minimizer = selector(minimum);
			foreach (var item in items.Skip(1)) {
				var value = selector(item);
				if (min && comparer.Compare(minimizer, value) > 0
				    || !min && comparer.Compare(minimizer, value) < 0
				) {
					minimizer = value;
					minimum = item;
				}
			}

			return (minimum, minimizer);
		}

		public static void PushAll<T>(this Stack<T> stack, IEnumerable<T> items) {
			foreach (var item in items) stack.Push(item);
		}

		public static int RemoveWhere<T>(this ObservableCollection<T> items, Predicate<T> test) {
			var removed = 0;
			for (var i = items.Count - 1; i >= 0; i--)
				if (test(items[i])) {
					items.RemoveAt(i);
					removed++;
				}

			return removed;
		}

		/// <summary>
		///     Sorts this collection on the given key (which should be quickly calculable)
		///     by moving the items within the collection (i.e. sort it in place), keeping the order of equal items.
		///     This is not the fastest method (worse in certain cases) but seems reasonable as a first
		///     pass for simple cases (e.g. pretty sorted sets with small amounts of unsorted stuff)
		/// </summary>
		/// <param name="collection"></param>
		/// <param name="keySelector"></param>
		/// <typeparam name="T"></typeparam>
		/// <typeparam name="K"></typeparam>
		public static void SortInPlaceOn<T, K>(this ObservableCollection<T> collection, Func<T, K> keySelector) {
			// We can definitely be way more efficient about this operation - however it is pretty optimal
			// when we can assume that the observable collection is already expected to be quite sorted -
			// which is the case in our error control
			var sortedItems =
				collection
					.Select((t, i) => new {t, i})
					.OrderBy(pair => keySelector(pair.t))
					.ThenBy(e => e.i)
					.Select(e => e.t)
					.ToList();

			// Each item is looked for from i on, so an equal item already placed before i stays there.
			for (var i = 0; i < sortedItems.Count; i++) collection.Move(collection.Skip(i).ToList().IndexOf(sortedItems[i]) + i, i);
		}

		public static Dictionary<TK, List<TV>> ToDictionaryBy<TK, TV>(this IEnumerable<TV> enumerable,
			Func<TV, TK> id) {
			return enumerable.GroupBy(id).ToDictionary(g => g.Key, g => g.ToList());
		}


		public static bool Contains(this string source, string toCheck, bool matchCase) {
			return source?.IndexOf(toCheck, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0;
		}
	}
}
