/*
 * Code-behind for a Xamarin.Forms page whose layout is built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORVOVIK.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordForgotPage : ContentPage
    {
       /// <summary>
       /// InitializeComponent builds the XAML-declared controls; without it the page shows nothing.
       /// </summary>
       public PasswordForgotPage() => InitializeComponent();       
    }
}
