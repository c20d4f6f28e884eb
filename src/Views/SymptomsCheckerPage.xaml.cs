/*
 * Backs a Xamarin.Forms content page whose layout comes from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORVOVIK.Mobile.Views
{
    public partial class SymptomsCheckerPage : ContentPage
    {
        public SymptomsCheckerPage()
        {
            // Builds the XAML-defined elements; must run before they are used.
            InitializeComponent();
        }
    }
}
