/*
 * Negates a bool in both binding directions, so a WPF binding can use the opposite of a boolean
 * property; any other value, including null, gives false.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace SettingExport.Converter
{
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                return !((bool)value);
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                return !((bool)value);
            }

            return false;
        }
    }
}
