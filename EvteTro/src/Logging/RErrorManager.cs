/*
 * Collects logged RError entries in a concurrent bag shared through the static Instance and shows
 * each entry's data on arrival. While notification is on, it raises OnNotifyError whenever any
 * stored entry reaches MinimumNotifyLevel. Clearing hides every entry's data before the bag is
 * emptied.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using EvteTro.LinqExtensions;

namespace EvteTro.Logging {
	public class RErrorManager {
		public RErrorLevel MinimumNotifyLevel;

		private bool _notifyOnRError = true;

		public RErrorManager() {
			ErrorsList = new ConcurrentBag<RError>();
		}

		public static RErrorManager Instance { get; set; }
		public ConcurrentBag<RError> ErrorsList { get; set; }
		public bool NotifyOnRError => _notifyOnRError;
		public event Action OnNotifyError;

		public bool AnyCurrentErrors => ErrorsList.Any(e => e.Level >= RErrorLevel.Error);

		public bool AnyCurrentWarningsOrErrors => ErrorsList.Any(e => e.Level >= RErrorLevel.Warning);

		/// <summary>
		/// When notification is switched on and a stored entry qualifies, the event fires and the
		/// method returns before clearing, so those entries are kept.
		/// </summary>
		public void SetNotifyOnRError(bool notify, bool clearOldErrors = true) {
			_notifyOnRError = notify;

			//Are there any errors at or above MinimumNotifyLevel - then trigger the notify errors that we have here.
			if (_notifyOnRError && ErrorsList.Any(e => e.Level >= MinimumNotifyLevel)) {
				OnNotifyError?.Invoke();
				return;
			}

			if (clearOldErrors) {
				ClearAllErrorData();
				ErrorsList.Clear();
			}
		}

		public void LogMessageAndShowData(RError error) {
			ErrorsList.Add(error);

			error.ShowData();

			// The whole bag is checked each time, so once one qualifying entry is stored, every
			// later log fires the event again, even at Info level.
			if (NotifyOnRError && ErrorsList.Any(e => e.Level >= MinimumNotifyLevel)) {
					OnNotifyError?.Invoke();
			}
		}

		public void ClearAllErrorData() {
			foreach (var error in ErrorsList) error.HideData();
		}
	}
}
