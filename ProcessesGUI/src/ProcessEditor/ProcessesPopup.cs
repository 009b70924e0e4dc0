/*
 * Hosts a process viewer in a topmost popup window next to a parent control. Assigning Process
 * updates the viewer, then shows the window for a non-null process or hides it for null. The
 * library is fetched from the supplied callback each time the window opens, so a library swapped
 * since the last opening reaches the viewer. Hiding waits 100 ms before closing, which lets a
 * quick re-show cancel the close.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Processes;
using Telerik.Windows.Controls;

namespace ProcessesGUI.ProcessEditor
{
    public class ProcessesPopup
    {
        private readonly Func<ProcessLibrary> _getLibrary;
        private readonly UserControl _parent;
        private readonly bool _popupEditable;
        private ProcessViewer _processViewer;

        private volatile bool _isClosingWindow;
        private volatile bool _isOpeningWindow;

        private RadWindow _popup;

        private IProcess _process;

        private volatile bool _showWindow;

        public IProcess Process
        {
            get { return _process; }
            set
            {
                if (value != _process)
                {
                    _process = value;
                    // The viewer is reassigned only when the process actually changes, but
                    // ShowWindow is set on every assignment.
                    _processViewer.Process = _process;
                }

                ShowWindow = _process != null;
            }
        }

        public bool ShowWindow
        {
            get { return _showWindow; }
            set
            {
                _showWindow = value;
                if (_showWindow)
                {
                    if (!_popup.IsOpen && !_isOpeningWindow)
                    {
                        var loc = _parent.PointToScreen(new Point(0, 0));

                        // With LaunchRight the left edge sits at the parent's right edge,
                        // otherwise halfway across it. For example, a parent at x 100 with width
                        // 400 gives 500 or 300.
                        _popup.Left = loc.X + (LaunchRight ? _parent.ActualWidth : _parent.ActualWidth*0.5);
                        _popup.Top = loc.Y - 170;
                        _popup.Height = _parent.ActualHeight;

                        // Library and process are pushed to the viewer just before showing, and
                        // only when they differ, so the viewer's setters run only on a real
                        // change.
                        var library = _getLibrary.Invoke();
                        if (_processViewer.ProcessLibrary != library)
                        {
                            _processViewer.ProcessLibrary = library;
                        }

                        if (_processViewer.Process != _process)
                        {
                            _processViewer.Process = _process;
                        }

                        _isOpeningWindow = true;
                        _popup.Show();
                        _isOpeningWindow = false;
                    }
                }
                else
                {
                    if (!_isClosingWindow)
                    {
                        // Close is deferred 100 ms off the UI thread and skipped if ShowWindow is
                        // true again or an opening is under way. _isClosingWindow prevents a
                        // second pending close from stacking up, and the dispatcher brings Close
                        // back onto the UI thread.
                        Task.Factory.StartNew(async () =>
                        {
                            _isClosingWindow = true;
                            await Task.Delay(100);
                            _isClosingWindow = false;
                            if (!ShowWindow && !_isOpeningWindow)
                            {
                                _parent.Dispatcher.Invoke(() =>
                                {
                                    _popup.Close();
                                });
                            }
                        });
                    }
                }
            }
        }

        public bool LaunchRight { get; set; } = true;

        public ProcessesPopup(UserControl parent, bool editable, Func<ProcessLibrary> getLibrary)
        {
            _parent = parent;
            _popupEditable = editable;
            _getLibrary = getLibrary;
            CreatePopUp();
        }

        private void CreatePopUp()
        {
            _processViewer = new ProcessViewer
            {
                IsEditable = _popupEditable
            };
            _popup = new RadWindow
            {
                Content = _processViewer,
                WindowStartupLocation = WindowStartupLocation.Manual,
                Header = "Process",
                HideMaximizeButton = true,
                HideMinimizeButton = true,
                IsTopmost = true
            };
        }
    }
}
