/*
 * Binding converter that splits a comma-separated string into a list of strings. Converting back
 * is not supported and returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace DORVOVIK.Mobile.Framework.Converters
{
    internal class StringToListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            List<string> list = new List<string>();
            // Null or non-string input returns an empty list instead of throwing.
            if (value == null || !(value is string))
            {
                return list;
            }
            string text = (string)value;
            // Skipping Split for an empty string avoids a list with one empty element. Pieces are
            // not trimmed, so "a, b" gives "a" and " b".
            if (text != string.Empty)
            {
                list = text.Split(',').ToList();
            }
            return list;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
