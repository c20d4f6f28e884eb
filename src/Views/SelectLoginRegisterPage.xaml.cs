/*
 * Code-behind for a Xamarin.Forms content page whose layout is compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORVOVIK.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectLoginRegisterPage : ContentPage
    {
        public SelectLoginRegisterPage()
        {
            // Creates the XAML-declared controls, which can't be used before this call.
            InitializeComponent();
        }
    }
}
