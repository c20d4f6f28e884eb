/*
 * Base class for the page view models. It holds the Prism navigation service passed in by each
 * subclass and the bindable Title and IsBusy properties, whose setters raise change notifications
 * only when the value changes.
 */
using DORVOVIK.Mobile.Services;
using Prism.Mvvm;
using Prism.Navigation;

namespace DORVOVIK.Mobile.ViewModels
{
    public class ViewModelBase : BindableBase
    {
        protected readonly INavigationService navigationService;

        private string title = string.Empty;
        private bool isBusy = false;

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }
        
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        public ViewModelBase(INavigationService navigationService)
        {            
            this.navigationService = navigationService;
        }
    }
}
