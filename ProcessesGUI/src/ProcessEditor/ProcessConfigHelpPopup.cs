/*
 * Shows a topmost help window for one process config, filled with an image and a title that
 * converters produce from that config. The window is built once in the constructor, and the
 * ShowWindow flag drives it. Setting it true positions the window beside the parent control and
 * shows it. Setting it false closes the window after a short delay, unless it is set true again in
 * the meantime.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Processes;
using ProcessesGUI.Frameworks.Iconography;
using Telerik.Windows.Controls;

namespace ProcessesGUI.ProcessEditor
{
    class ProcessConfigHelpPopup
    {
        private readonly UserControl _parent;

        private readonly IProcessConfig _part;

        private Image _configViewer;
        private volatile bool _isClosingWindow;
        private volatile bool _isOpeningWindow;

        private RadWindow _popup;

        private volatile bool _showWindow;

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
                        var loc = _parent.PointToScreen(new Point());

                        // The left edge sits at the parent's right edge on screen and the top 170
                        // units above the parent's top, with the height matching the parent.
                        _popup.Left = loc.X + _parent.ActualWidth;
                        _popup.Top = loc.Y - 170;
                        _popup.Height = _parent.ActualHeight;

                        // The flag stays set while Show runs, so a true assigned during Show
                        // doesn't open the window a second time.
                        _isOpeningWindow = true;
                        _popup.Show();
                        _isOpeningWindow = false;
                    }
                }
                else
                {
                    // Make sure window actually closes
                    if (!_isClosingWindow)
                    {
                        // Closing is deferred 100 ms on a background task, and the window stays
                        // open if ShowWindow became true again in that time, so a quick hide then
                        // show leaves it open. _isClosingWindow keeps a second close from being
                        // scheduled while one is pending. Close goes through the parent's
                        // dispatcher because the task doesn't run on the UI thread.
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

        public ProcessConfigHelpPopup(UserControl parent, IProcessConfig part)
        {
            _parent = parent;
            _part = part;

            CreatePopUp();
        }

        private void CreatePopUp()
        {
            _configViewer = new Image
            {
                Source = new HelpImageToImageConverter().Convert(_part, null, null, CultureInfo.InvariantCulture) as BitmapImage
            };
            _popup = new RadWindow
            {
                Content = _configViewer,
                WindowStartupLocation = WindowStartupLocation.Manual,
                Header = new ImageDescriberToTitleConverter().Convert(_part, null, null, CultureInfo.InvariantCulture) as string,
                HideMaximizeButton = true,
                HideMinimizeButton = true,
                IsTopmost = true
            };
        }
    }
}
