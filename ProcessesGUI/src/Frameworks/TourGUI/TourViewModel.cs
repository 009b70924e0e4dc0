/*
 * Walks the guided tour's steps for the callout: CurrentStep is the step shown, and the Previous,
 * Next and TourAgain commands move through the steps as the current step allows, reporting each
 * new index to the controller's callback. Close reports the index past the last step, which ends
 * the tour. Setting IsTourStarted to true (the controller shows step 0 itself) starts the walk
 * again from the first step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace ProcessesGUI.Frameworks.TourGUI;

public class TourViewModel : INotifyPropertyChanged
{
    private readonly Action<int> _stepChanged;
    private readonly List<GuidedTourStep> _steps;
    private int _index;
    private bool _isTourStarted;

    public TourViewModel(Action<int> stepChanged, List<GuidedTourStep> steps)
    {
        _stepChanged = stepChanged;
        _steps = steps;
    }

    public GuidedTourStep? CurrentStep => _index >= 0 && _index < _steps.Count ? _steps[_index] : null;

    public bool IsTourStarted
    {
        get => _isTourStarted;
        set
        {
            _isTourStarted = value;
            if (value) SetIndex(0, false);
            OnPropertyChanged();
        }
    }

    public ICommand PreviousCommand => new DelegateCommand(_ => SetIndex(_index - 1, true), _ => CurrentStep?.IsPreviousStepEnabled == true && _index > 0);

    public ICommand NextCommand => new DelegateCommand(_ => SetIndex(_index + 1, true), _ => CurrentStep?.IsNextStepEnabled == true);

    public ICommand TourAgainCommand => new DelegateCommand(_ => SetIndex(0, true), _ => CurrentStep?.IsTourAgainEnabled == true);

    public ICommand CloseCommand => new DelegateCommand(_ => SetIndex(_steps.Count, true));

    private void SetIndex(int index, bool report)
    {
        _index = index;
        if (report) _stepChanged(index);
        if (CurrentStep == null) _isTourStarted = false;
        OnPropertyChanged(nameof(CurrentStep));
        OnPropertyChanged(nameof(IsTourStarted));
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
