/*
 * Shows a marker only for a layer pair that is set to be cut but has no process assigned. Every
 * other case gives Hidden.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ProcessesGUI.LayerMapping.Panel
{
    internal class LayerNeedsAssignmentConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the first value is read. An empty array or a non-LayerPair value gives null and
            // therefore Hidden.
            var layerPair = values.FirstOrDefault() as Processes.LayerMap.LayerPair;
            return layerPair != null && layerPair.Cut && layerPair.Process == null ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
