/*
 * Page code-behind whose constructor only loads the XAML layout.
 */
using Xamarin.Forms;

namespace DORVOVIK.Mobile.Views
{
    public partial class ProfilePage : ContentPage
    {
        public ProfilePage()
        {
            InitializeComponent();
        }
    }
}
