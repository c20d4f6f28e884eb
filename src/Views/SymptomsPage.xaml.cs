/*
 * Code-behind that loads this Xamarin.Forms page's layout from its XAML.
 */
using Xamarin.Forms;

namespace DORVOVIK.Mobile.Views
{
    public partial class SymptomsPage : ContentPage
    {
        public SymptomsPage()
        {
            // Builds the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
