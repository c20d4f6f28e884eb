using DORVOVIK.Mobile.Services;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;

namespace DORVOVIK.Mobile.ViewModels
{
    /// <summary>
    /// Dashboard: its links navigate from the view; "Help Someone You Know" shares the app's web
    /// address, the server's root.
    /// </summary>
    public class NewMainPageViewModel : ViewModelBase
    {
        public DelegateCommand ShareUriCommand { get; set; }

        public NewMainPageViewModel(INavigationService navService) : base(navService)
        {
            ShareUriCommand = new DelegateCommand(async () => await Share.RequestAsync(new ShareTextRequest
            {
                Title = "Health Checkup",
                Uri = HttpService.BaseUrl.Remove(HttpService.BaseUrl.Length - 4)
            }));
        }
    }
}
