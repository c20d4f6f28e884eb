/*
 * Code-behind for a Xamarin.Forms page whose layout lives in compiled XAML.
 */
using DORVOVIK.Mobile.ViewModels;
using DORVOVIK.Mobile.Views;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DORVOVIK.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePage : ContentPage
    {
        public LanguagePage()
        {
            // Builds the XAML-defined elements; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
