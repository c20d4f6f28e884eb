/*
 * Code-behind for a Xamarin.Forms content page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORVOVIK.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserRegisterPage : ContentPage
    {
        public UserRegisterPage()
        {
            // Builds the XAML-declared controls, so named elements stay null until this call.
            InitializeComponent();
        }
    }
}
