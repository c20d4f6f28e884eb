using System;

namespace DORVOVIK.Mobile.Framework.Validations
{
    /// <summary>
    /// Passes when the value equals what CompareFunction returns at validation time.
    /// </summary>
    public class CompareRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }
        public Func<T> CompareFunction { get; set; }

        public bool Check(T value)
        {
            return Equals(value, CompareFunction());
        }
    }
}
