/*
 * Xamarin.Forms page code-behind whose XAML layout is compiled at build time.
 */
using UTMTool2.ViewModels;
using UTMTool2.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UTMTool2.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AbbildungskorrektionPage : ContentPage
	{
		public AbbildungskorrektionPage()
		{
			// Creates the XAML-declared controls; they cannot be used before this call.
			InitializeComponent();
		}
	}
}
