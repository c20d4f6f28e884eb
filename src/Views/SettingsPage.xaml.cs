/*
 * Code-behind for a content page whose controls are declared in XAML.
 */
using Xamarin.Forms;

namespace DORVOVIK.Mobile.Views
{
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
