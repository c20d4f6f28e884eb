namespace DORVOVIK.Mobile.Framework.Validations
{
    // Generic validation rule, so it can be used for any type
    public interface IValidationRule<T>
    {
        // Check validation method, accepts generic value to be verified
        bool Check(T value);
        // This property will hold the message that will appear in case the field is not valid
        string ValidationMessage { get; set; }
    }

    // Interface to control the validability
    public interface IValidity
    {
        // This property will directly tell if the field is valid or not
        bool IsValid { get; set; }
    }
}
