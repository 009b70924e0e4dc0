/*
 * Collects RError entries in one shared instance and raises OnNotifyError when entries arrive
 * while notification is on. Switching NotifyOnError off deletes all entry geometry and empties the
 * bag; switching it on fires the event at once if entries are waiting.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using ZebraUtilities.LinqExtensions;
using ZebraUtilities.RhinoExtensions;

namespace ZebraUtilities.Logging
{
    public class RErrorManager
    {
        /// <summary>
        /// Null until assigned; the logging extensions record nothing here while it is null.
        /// </summary>
        public static RErrorManager Instance { get; set; }

        public event Action OnNotifyError;

        public ConcurrentBag<RError> ErrorsList { get; set; } = new ConcurrentBag<RError>();

        public bool NotifyOnError
        {
            get => _notifyOnError;
            set
            {
                _notifyOnError = value;
                if (_notifyOnError)
                {
                    if (ErrorsList.Count > 0)
                    {
                        OnNotifyError?.Invoke();
                    }
                }
                else
                {
                    ClearAllErrorGeometry();
                    ErrorsList.Clear();
                }
            }
        }


        private bool _notifyOnError = true;

        /// <summary>
        /// Compares by enum value, so any level above Error also counts.
        /// </summary>
        public bool AnyCurrentErrors => ErrorsList.Any(e => e.Level >= RErrorLevel.Error);

        public bool AnyCurrentWarningsOrErrors => ErrorsList.Any(e => e.Level >= RErrorLevel.Warning);


        /// <summary>
        /// The entry is stored before its geometry enters the document, and the event fires after
        /// both.
        /// </summary>
        public void AddAndLinkGeometry(RError error, ManagedLayers destinationLayer)
        {
            ErrorsList.Add(error);
            error.AddGeometryAndSyncIds(destinationLayer);
            if (NotifyOnError)
            {
                OnNotifyError?.Invoke();
            }
        }

        public void ClearAllErrorGeometry()
        {
            foreach (var error in ErrorsList)
            {
                error.ClearGeometry();
            }

            Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
        }
    }
}
