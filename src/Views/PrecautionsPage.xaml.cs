/*
 * Defines a Xamarin.Forms page whose constructor only loads its layout from the paired XAML
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DORVOVIK.Mobile.Views
{
	public partial class PrecautionsPage : ContentPage
	{
		public PrecautionsPage()
		{
			InitializeComponent();
		}
	}
}
