/*
 * Suspends error notification for the life of a using block: construction turns it off and can
 * clear stored errors, and disposal turns it back on with the given threshold, then sets the
 * threshold back to Info.
 */
using System;

namespace EvteTro.Logging {
	public class RErrorLoggingSession : IDisposable {
		private readonly RErrorLevel _notifyLevel;

		public RErrorLoggingSession(bool clearOldErrors, RErrorLevel notifyLevel) {
			_notifyLevel = notifyLevel;
			RErrorManager.Instance.SetNotifyOnRError(false, clearOldErrors);
		}

		public void Dispose() {
			RErrorManager.Instance.MinimumNotifyLevel = _notifyLevel;
			RErrorManager.Instance.SetNotifyOnRError(true);
			//reset it
			RErrorManager.Instance.MinimumNotifyLevel = RErrorLevel.Info;
		}
	}
}
