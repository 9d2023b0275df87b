/*
 * One-way converter that negates a bool; ConvertBack throws.
 */
using System;
using System.Windows.Data;

namespace WelneZa.Converters
{
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
               return !(bool)value;
            }

            // Anything that is not a bool, including null, yields false, so an unset source leaves
            // the target false.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
