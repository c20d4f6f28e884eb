/*
 * A Xamarin.Forms page whose content is defined in XAML markup.
 */
using Xamarin.Forms;

namespace DORVOVIK.Mobile.Views
{
    public partial class NewMainPage : ContentPage
    {
        public NewMainPage()
        {
            // Loads the XAML layout; named elements are null before this runs.
            InitializeComponent();
        }
    }
}
