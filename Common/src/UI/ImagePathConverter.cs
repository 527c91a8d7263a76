/*
 * Builds a string by formatting the value into the converter parameter. For example, parameter
 * "Images/{0}.png" and value "wifi" give "Images/wifi.png".
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace com.bravarex.piwis.Common.UI
{
    public class ImagePathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be non-null, since ToString is called on it directly.
            var result = string.Format(parameter.ToString(), value);
            return result;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
