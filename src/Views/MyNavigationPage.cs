/*
 * Navigation page subclass that loads its build-time-compiled XAML definition when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UTMTool2.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class MyNavigationPage : NavigationPage
	{

		public MyNavigationPage ()
		{
			InitializeComponent ();
		}
	}
}
