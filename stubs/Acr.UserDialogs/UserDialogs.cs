// Stand-in for the Acr.UserDialogs plug-in: only the alert that the app calls, shown with Page.DisplayAlert.
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            var main = Application.Current.MainPage;
            var page = main.Navigation.ModalStack.LastOrDefault() ?? (main as NavigationPage)?.CurrentPage ?? main;
            return page.DisplayAlert(title, message, okText ?? "OK");
        }
    }
}
