/*
 * One-way converter where false shows the element and true collapses it; ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace WelneZa.Converters
{
    public class InverseBooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                return ((bool)value) ? Visibility.Collapsed : Visibility.Visible;
            }

            // Non-bool input, including null, collapses the element, giving the same result as
            // true.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
