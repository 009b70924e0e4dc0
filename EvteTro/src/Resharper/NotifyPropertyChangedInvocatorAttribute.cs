using System;

namespace EvteTro.Resharper
{
    /// <summary>
    /// Indicates that the method raises INotifyPropertyChanged.PropertyChanged for the property named by its argument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute { }
}
