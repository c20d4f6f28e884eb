using Prism.Mvvm;
using System.Collections.Generic;
using System.Linq;

namespace DORVOVIK.Mobile.Framework.Validations
{
    /// <summary>
    /// A value with its validation rules; Validate fills Errors with the messages of the rules
    /// that fail and sets IsValid.
    /// </summary>
    public class ValidatableObject<T> : BindableBase, IValidity
    {
        private T _value;
        private List<string> _errors = new List<string>();
        private bool _isValid = true;

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        public T Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public List<string> Errors
        {
            get => _errors;
            set => SetProperty(ref _errors, value);
        }

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        public bool Validate()
        {
            Errors = Validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage).ToList();
            IsValid = !Errors.Any();
            return IsValid;
        }
    }
}
