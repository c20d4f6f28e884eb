/*
 * Checks that a value's text looks like an email address.
 */
using System.Text.RegularExpressions;

namespace DORVOVIK.Mobile.Framework.Validations
{
    public class EmailRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            return value != null && Regex.IsMatch(value.ToString(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
