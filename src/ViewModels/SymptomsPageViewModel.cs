/*
 * Bindable view model with no state, commands or property changes.
 */
using Prism.Mvvm;

namespace DORVOVIK.Mobile.ViewModels
{
    public class SymptomsPageViewModel : BindableBase
    {
        public SymptomsPageViewModel()
        {

        }
    }
}
