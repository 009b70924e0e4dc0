/*
 * Commands that save, load, export and import Zebra files through WPF's file dialogs. The dialogs
 * open in the type's folder with its extension and filter from ZebraFileTypeRegistry; reading and
 * writing go through ZebraSerialization. Save, SaveAs, SetAsDefault and ExportObject take the
 * object as their command parameter; the loading commands hand what they read to a callback.
 */
using System;
using System.IO;
using System.Windows.Input;
using EvteTro.DISerialization;
using Microsoft.Win32;
using Microsoft.Xaml.Behaviors.Core;
using Processes;
using Processes.Tools;

namespace ProcessesGUI.Frameworks.SaveLoad;

public static class SaveLoadDialogs
{
    /// <summary>Saves to the object's file, or asks for one when it has none yet.</summary>
    public static ICommand Save<T>() where T : class, IFileSaveable => new ActionCommand(o =>
    {
        if (o is not T obj) return;
        if (string.IsNullOrEmpty(obj.FileName)) AskAndSave(obj);
        else obj.Save();
    });

    public static ICommand SaveAs<T>() where T : class, IFileSaveable => new ActionCommand(o =>
    {
        if (o is T obj) AskAndSave(obj);
    });

    /// <summary>Makes the object's file the type's default, saving it first when it has no file.</summary>
    public static ICommand SetAsDefault<T>() where T : class, IFileSaveable => new ActionCommand(o =>
    {
        if (o is not T obj) return;
        if (string.IsNullOrEmpty(obj.FileName) && !AskAndSave(obj)) return;
        ZebraFileTypeRegistry.Instance.SetDefaultInstanceFilename<T>(obj.FileName);
    });

    public static ICommand Load<T>(Action<T> loaded) where T : class, IFileSaveable => new ActionCommand(() =>
    {
        var fileName = AskToOpen<T>();
        if (fileName != null) loaded(ZebraSerialization.Instance.Load<T>(fileName));
    });

    public static ICommand LoadDefault<T>(Action<T> loaded) where T : class, IFileSaveable =>
        new ActionCommand(() => loaded(ZebraSerialization.Instance.LoadDefault<T>(false)));

    /// <summary>Writes one object (a process or a tool) to a JSON file of its type.</summary>
    public static ICommand ExportObject<T>() where T : class => new ActionCommand(o =>
    {
        if (o is not T obj) return;
        var name = (obj as INameDescription)?.Name ?? (obj as ITool)?.Name ?? typeof(T).Name;
        var fileName = AskToSave<T>(ZebraFileTypeRegistry.Instance.ConstructFileNameFor(obj, name));
        if (fileName != null) ZebraSerialization.Instance.SaveObj(obj, fileName);
    });

    public static ICommand ImportObject<T>(Action<T> imported) where T : class => new ActionCommand(() =>
    {
        var fileName = AskToOpen<T>();
        if (fileName != null) imported(ZebraSerialization.Instance.LoadItem<T>(fileName));
    });

    private static bool AskAndSave<T>(T obj) where T : class, IFileSaveable
    {
        var fileName = AskToSave<T>(obj.FileName);
        return fileName != null && obj.Save(fileName);
    }

    private static string AskToSave<T>(string suggestedFileName)
    {
        var registry = ZebraFileTypeRegistry.Instance;
        var directory = registry.GetDirectoryFor<T>();
        Directory.CreateDirectory(directory);
        var dialog = new SaveFileDialog
        {
            InitialDirectory = directory,
            FileName = Path.GetFileName(suggestedFileName ?? string.Empty),
            DefaultExt = registry.GetExtOf<T>(),
            Filter = registry.GetFileDialogFilter<T>(),
        };
        return dialog.ShowDialog() == true ? dialog.FileName : null;
    }

    private static string AskToOpen<T>()
    {
        var registry = ZebraFileTypeRegistry.Instance;
        var dialog = new OpenFileDialog
        {
            InitialDirectory = registry.GetDirectoryFor<T>(),
            DefaultExt = registry.GetExtOf<T>(),
            Filter = registry.GetFileDialogFilter<T>(),
        };
        return dialog.ShowDialog() == true ? dialog.FileName : null;
    }
}
