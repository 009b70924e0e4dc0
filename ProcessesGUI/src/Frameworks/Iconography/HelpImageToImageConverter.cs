/*
 * Converts a config to its help picture: the base64 PNG of its HelpImage attribute, or of its
 * ImageDescriber attribute when it has no help image; null when it has neither.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using EvteTro.Annotation;
using EvteTro.DISerialization;

namespace ProcessesGUI.Frameworks.Iconography;

public class HelpImageToImageConverter : IValueConverter
{
    public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var help = value?.GetClassAttribute<HelpImageAttribute>();
        var base64 = help?.HasImage == true ? help.ImageBase64 : value?.GetClassAttribute<ImageDescriberAttribute>()?.ImageBase64;
        if (string.IsNullOrWhiteSpace(base64)) return null;

        var image = new BitmapImage();
        image.BeginInit();
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.StreamSource = new MemoryStream(System.Convert.FromBase64String(base64));
        image.EndInit();
        image.Freeze();
        return image;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
