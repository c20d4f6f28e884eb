/*
 * Binding converter that turns a DateTime into Humanizer's relative-time text. Any other value
 * becomes an empty string, and converting back returns null.
 */
using System;
using System.Globalization;
using Humanizer;
using Xamarin.Forms;

namespace DORVOVIK.Mobile.Framework.Converters
{
    public class TimeHumanizerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = string.Empty;
            // The pattern match rejects null and non-DateTime values, so they keep the empty
            // default.
            if (value is DateTime time)
            {
                result = time.Humanize();
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
    }
}
