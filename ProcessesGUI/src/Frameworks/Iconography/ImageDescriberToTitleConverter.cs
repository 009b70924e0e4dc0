/*
 * Converts a config to its title: the name of its ImageDescriber attribute, or its type's name
 * when it has none.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using EvteTro.Annotation;
using EvteTro.DISerialization;

namespace ProcessesGUI.Frameworks.Iconography;

public class ImageDescriberToTitleConverter : IValueConverter
{
    public object? Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value?.GetClassAttribute<ImageDescriberAttribute>()?.Name ?? value?.GetType().Name;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
