/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in XAML.
 */
using Xamarin.Forms;

namespace DORVOVIK.Mobile.Views
{
    public partial class ScanScorePage : ContentPage
    {
        public ScanScorePage()
        {
            // Builds the controls from the paired XAML markup.
            InitializeComponent();
        }
    }
}
