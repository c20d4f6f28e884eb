using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace DORVOVIK.Mobile.Framework.Converters
{
    /// <summary>
    /// Shows the first message of a validation error list, or nothing.
    /// </summary>
    public class FirstValidationErrorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value as IEnumerable<string>)?.FirstOrDefault();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
    }
}
