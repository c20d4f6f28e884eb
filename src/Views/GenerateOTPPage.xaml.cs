using Xamarin.Forms;

namespace DORVOVIK.Mobile.Views {
    public partial class GenerateOTPPage : ContentPage {
        
        public GenerateOTPPage() {
            // Builds the XAML tree; Prism's AutowireViewModel attaches the view model.
            this.InitializeComponent();
        }
    }
}
