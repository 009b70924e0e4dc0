/*
 * Turns a layer map and an auto-numbering flag into a Visibility. Visible means the map still
 * needs reordering, and Hidden means it is in order.
 */
using System.Windows;
using System;
using System.Windows.Data;

namespace ProcessesGUI.LayerMapping.Panel
{
    public class LayerAutoOrderedConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Too few inputs, a non-LayerMap first value or a non-bool second value all fall back
            // to Visible, so the warning shows rather than hides.
            if (values.Length < 2)
            {
                return Visibility.Visible;
            }

            var layerMap = values[0] as Processes.LayerMap.LayerMap;
            if (layerMap == null)
                return Visibility.Visible;

            if (!(values[1] is bool numberingAutomatically))
                return Visibility.Visible;

            if (numberingAutomatically && layerMap.RequiresReOrdering())
            {
                layerMap.ReNumber();
            }

            // The check runs again after ReNumber, so a successful renumber gives Hidden. With the
            // flag off, the map is left as it is.
            return layerMap.RequiresReOrdering() ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
