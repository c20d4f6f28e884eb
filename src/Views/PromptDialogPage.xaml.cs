using Xamarin.Forms;

namespace DORVOVIK.Mobile.Views
{
    public partial class PromptDialogPage : ContentView
    {
        public PromptDialogPage()
        {
            // Loads the XAML; Prism's dialog service sets the view model.
            InitializeComponent();
        }
    }
}
