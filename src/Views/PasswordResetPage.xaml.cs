/*
 * Backs a XAML-defined page; its only code builds the layout, which is compiled at build time.
 */
using DORVOVIK.Mobile.Framework.Helpers;
using DORVOVIK.Mobile.Services;
using DORVOVIK.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORVOVIK.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordResetPage : ContentPage
    {
        public PasswordResetPage()
        {
            // Creates the elements declared in XAML; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
