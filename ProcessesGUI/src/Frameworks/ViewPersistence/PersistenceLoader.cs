/*
 * Remembers where a window was: AddPersistence restores the position and size saved under the id,
 * and saves them again when the window closes, in a ViewPersistence folder of the settings root.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using EvteTro.DISerialization;
using Serilog;

namespace ProcessesGUI.Frameworks.ViewPersistence;

public static class PersistenceLoader
{
    public static void AddPersistence(string id, Window window)
    {
        var fileName = ZebraFileTypeRegistry.Instance.SettingsRoot() + @"ViewPersistence\" + id + ".txt";
        try
        {
            if (File.Exists(fileName))
            {
                var bounds = Rect.Parse(File.ReadAllText(fileName));
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                (window.Left, window.Top, window.Width, window.Height) = (bounds.Left, bounds.Top, bounds.Width, bounds.Height);
            }
        }
        catch (Exception e)
        {
            Log.Warning(e, "Could not restore the position of {WindowId} from {FileName}", id, fileName);
        }

        window.Closed += (_, _) =>
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileName)!);
                File.WriteAllText(fileName, window.RestoreBounds.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception e)
            {
                Log.Warning(e, "Could not save the position of {WindowId} to {FileName}", id, fileName);
            }
        };
    }
}
