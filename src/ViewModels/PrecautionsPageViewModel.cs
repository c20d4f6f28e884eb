/*
 * Bindable view model with no properties, commands or behaviour of its own.
 */
using Prism.Mvvm;

namespace DORVOVIK.Mobile.ViewModels
{
    public class PrecautionsPageViewModel : BindableBase
    {
        public PrecautionsPageViewModel()
        {
        }
    }
}
