/*
 * Negates a bool for Xamarin.Forms bindings; Convert throws InvalidOperationException for any
 * value that is not a bool, null included, so the bound source must always supply a bool.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace GARVEDOR.MobileApp.Eventos.Converters
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool))
                throw new InvalidOperationException("The target must be a boolean");

            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
