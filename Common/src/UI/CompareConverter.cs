/*
 * Compares an int value with an int parsed from the converter parameter and returns "+", "-" or
 * "=", or "?" when the value is not a boxed int.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace com.bravarex.piwis.Common.UI
{
    class CompareConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object ret;

            try
            {
                var p = 0;
                if (parameter != null)
                {
                    // An unparseable parameter leaves p at 0, so, for example, value 5 with
                    // parameter "abc" gives "+".
                    int.TryParse(parameter.ToString(), out p);
                }

                // Unboxing throws for null or any other type, such as long, and the catch turns
                // that into "?".
                int d = (int)value;
                
                if (d.CompareTo(p) > 0)
                    ret = "+";
                else
                {
                    ret = ((int)value).CompareTo(p) < 0 ? "-" : "=";
                }
            }
            catch (Exception)
            {
                ret = "?";
            }

            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
