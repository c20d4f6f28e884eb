/*
 * Names two prompt kinds, one for each Xamarin.Forms text input control.
 */
using Acr.UserDialogs;

namespace DORVOVIK.Mobile.Framework.Helpers
{
    public enum PromptType
    {
        Entry,
        Editor
    }
}
