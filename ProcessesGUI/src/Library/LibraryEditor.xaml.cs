/*
 * Backs the process-library editor window with a view model that holds the library being edited,
 * and exposes commands for editing it. The window builds the view model from a given library, or
 * from the stored default one, together with every `IProcessConfig` the DI container finds. It
 * then binds the view model as the layout's data context. Commands that load or create a library
 * replace `Library`, which raises `PropertyChanged`. The window turns that into `OnLibraryChanged`
 * for outside listeners. Other commands change the processes, tools, tag types and tags of the
 * current library in place, so they raise no such event.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors.Core;
using Processes;
using Processes.Tools;
using ProcessesGUI.Frameworks.SaveLoad;
using ProcessesGUI.Frameworks.SingleGUI;
using ProcessesGUI.Library.ValidationGui;
using EvteTro.DISerialization;
using EvteTro.Resharper;
using Telerik.Windows.Controls;

namespace ProcessesGUI.Library;

/// <summary>
///     Interaction logic for LibraryEditor.xaml
/// </summary>
public partial class LibraryEditor
{
    /// <summary>
    /// Loads the stored default library through the serializer, passing true, and then chains to
    /// the main constructor.
    /// </summary>
    public LibraryEditor()
        : this(ZebraSerialization.Instance.LoadDefault<ProcessLibrary>(true))
    {
    }

    /// <summary>
    /// Handler for `OnLibraryChanged`, which carries the library instance the view model holds
    /// after a change.
    /// </summary>
    public delegate void LibraryChanged(ProcessLibrary library);
    public event LibraryChanged? OnLibraryChanged;

    public LibraryEditor(ProcessLibrary library)
    {
        // `InitializeComponent` must run first, because `LayoutRoot` only exists once the XAML is
        // loaded.
        InitializeComponent();


        var viewModel = new LibraryEditorViewModel()
        {
            Library = library,
            ProcessConfigTypes = ZebraDI.Instance.FindAll<IProcessConfig>()
        };

        LayoutRoot.DataContext = viewModel;

        // Only changes named "Library" are forwarded, so `SelectedTagType` changes never reach
        // `OnLibraryChanged`.
        viewModel.PropertyChanged += (sender, args) =>
        {
            if(args.PropertyName == "Library")
            {
                this.OnLibraryChanged?.Invoke(viewModel.Library);
            }
        };
    }


    public static readonly SingleGuiInstance<LibraryEditor> Instance = new();
}

public class LibraryEditorViewModel : INotifyPropertyChanged
{
    private ProcessLibrary? _library;

    private ITagType? _selectedTagType;

    public ProcessLibrary? Library
    {
        get => _library;
        set
        {
            // The check compares references. Assigning the same instance raises nothing, but a
            // different instance with equal content still notifies.
            if (ReferenceEquals(value, _library))
            {
                return;
            }

            _library = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Raises a `Library` change without replacing the value, so bindings re-read it and
    /// `OnLibraryChanged` fires again with the same instance.
    /// </summary>
    public ICommand RefreshConfigWindow =>
        new ActionCommand(() => { OnPropertyChanged(nameof(Library)); });


    public ITagType? SelectedTagType
    {
        get => _selectedTagType;
        set
        {
            // Unlike `Library`, this setter notifies on every assignment, even when the value is
            // the same.
            _selectedTagType = value;
            OnPropertyChanged();
        }
    }


    public event PropertyChangedEventHandler? PropertyChanged;

    public IEnumerable<IProcessConfig> ProcessConfigTypes { get; set; } = new List<IProcessConfig>();

    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// The assignment raises the change notification before `FileName` is cleared on the new
    /// library.
    /// </summary>
    public ICommand NewLibrary => new DelegateCommand(_ =>
    {
        Library = new ProcessLibrary();
        Library.FileName = null;
    });

    public ICommand SaveLibrary => SaveLoadDialogs.Save<ProcessLibrary>();

    public ICommand SaveLibraryAs => SaveLoadDialogs.SaveAs<ProcessLibrary>();

    /// <summary>
    /// A null result keeps the current library. `Library ?? Library` reassigns the same reference,
    /// which the setter ignores.
    /// </summary>
    public ICommand LoadLibrary => SaveLoadDialogs.Load<ProcessLibrary>(library => { Library = library ?? Library; });

    /// <summary>
    /// Folds the loaded library into the current one in place. `Library` is not reassigned, so
    /// `OnLibraryChanged` does not fire.
    /// </summary>
    public ICommand MergeLibrary => SaveLoadDialogs.Load<ProcessLibrary>(newLibrary =>
    {
        if (newLibrary != null)
        {
            LibraryTools.Merge(Library, newLibrary);
        }
    });

    public ICommand SetDefaultLibrary => SaveLoadDialogs.SetAsDefault<ProcessLibrary>();

    public ICommand LoadDefaultLibrary =>
        SaveLoadDialogs.LoadDefault<ProcessLibrary>(library => { Library = library ?? Library; });

    /// <summary>
    /// Adds a process with placeholder text. When no library is loaded, the null-conditional makes
    /// this a no-op.
    /// </summary>
    public ICommand AddProcesses => new DelegateCommand(a => { Library?.Processes.Add(new Process() { Name = "New Process", Description = "Please configure me"}); });

    /// <summary>
    /// The command parameter must be an `IProcess`; any other parameter is ignored.
    /// </summary>
    public ICommand DeleteProcesses => new DelegateCommand(o =>
    {
        if (o is IProcess processToRemove)
        {
            Library?.Processes?.Remove(processToRemove);
        }
    });

    public ICommand ExportProcessCommand => SaveLoadDialogs.ExportObject<IProcess>();
    public ICommand ImportProcessCommand => SaveLoadDialogs.ImportObject<IProcess>(process =>
    {
        if (process is not null)
        {
            Library.Processes.Add(process);
        }
    });
    /// <summary>
    /// The copy is appended, so the original stays in the list next to it.
    /// </summary>
    public ICommand CloneProcesses => new DelegateCommand(o =>
    {
        if (o is IProcess processToClone)
        {
            Library.Processes.Add(processToClone.Clone(true));
        }
    });

    public ICommand AddTool => new ActionCommand(() => { Library.Tools.Add(new Tool()); });

    public ICommand DeleteTool => new ActionCommand(obj =>
    {
        if (obj is ITool toRemove)
        {
            Library.Tools.Remove(toRemove);
        }
    });

    public ICommand CloneTool => new DelegateCommand(obj =>
    {
        if (obj is ITool toClone)
        {
            Library.Tools.Add(toClone.Clone());
        }
    });
    public ICommand ExportToolCommand => SaveLoadDialogs.ExportObject<ITool>();
    public ICommand ImportToolCommand => SaveLoadDialogs.ImportObject<ITool>(tool =>
    {
        if (tool is not null)
        {
            Library.Tools.Add(tool);
        }
    });

    public ICommand AddTagType => new ActionCommand(() => { Library.TagTypes.Add(new TagType()); });

    /// <summary>
    /// Removal goes through the library's `RemoveTagType` rather than straight through the
    /// collection.
    /// </summary>
    public ICommand DeleteTagType => new ActionCommand(obj =>
    {
        if (obj is ITagType toRemove)
        {
            Library.RemoveTagType(toRemove);
        }
    });

    /// <summary>
    /// Adds an empty tag to the currently selected tag type. When none is selected, nothing
    /// happens.
    /// </summary>
    public ICommand AddTag => new ActionCommand(() => { SelectedTagType?.Values.Add(new Tag()); });

    public ICommand DeleteTag => new ActionCommand(obj =>
    {
        if (obj is ITag toRemove)
        {
            // The selected tag type is passed as the owner of the tag being removed.
            Library.RemoveTag(SelectedTagType, toRemove);
        }
    });

    /// <summary>
    /// Validates the library passed as the parameter without cleaning it, then shows the returned
    /// tuple in a results window.
    /// </summary>
    public ICommand ValidateLibrary => new ActionCommand(o =>
    {
        if (o is ProcessLibrary library)
        {
            var validationWindow = new ValidationResults(library.ValidateLibrary(clean: false));
            validationWindow.Show();
        }
    });

    /// <summary>
    /// Same as `ValidateLibrary`, but passes `clean: true` to the library's validation.
    /// </summary>
    public ICommand CleanLibrary => new ActionCommand(o =>
    {
        if (o is ProcessLibrary library)
        {
            var validationWindow = new ValidationResults(library.ValidateLibrary(clean: true));
            validationWindow.Show();
        }
    });
}
