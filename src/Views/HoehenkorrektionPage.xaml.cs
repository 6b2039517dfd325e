/*
 * Xamarin.Forms page code-behind whose content comes entirely from its build-time compiled XAML.
 */
namespace UTMTool2.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoehenkorrektionPage : ContentPage {

        public HoehenkorrektionPage() {
            // Builds the XAML-defined layout onto this page.
            InitializeComponent();
        }
    }
}
