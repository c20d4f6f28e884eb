/*
 * Bindable view model with nothing beyond an empty constructor.
 */
using Prism.Mvvm;

namespace DORVOVIK.Mobile.ViewModels
{
    public class SettingsPageViewModel : BindableBase
    {
        public SettingsPageViewModel()
        {
        }
    }
}
