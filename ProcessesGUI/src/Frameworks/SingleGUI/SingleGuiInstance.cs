/*
 * Keeps at most one window of type T open: Show opens one when there is none, and otherwise brings
 * the open one forward. A closed window is forgotten, so the next Show opens a new one.
 */
using System.Windows;

namespace ProcessesGUI.Frameworks.SingleGUI;

public class SingleGuiInstance<T> where T : Window, new()
{
    private T? _window;

    public T Show()
    {
        if (_window == null)
        {
            _window = new T();
            _window.Closed += (_, _) => _window = null;
            _window.Show();
        }
        if (_window.WindowState == WindowState.Minimized) _window.WindowState = WindowState.Normal;
        _window.Activate();
        return _window;
    }
}
