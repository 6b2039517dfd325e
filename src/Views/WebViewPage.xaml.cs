/*
 * Code-behind for a compiled-XAML page whose content is declared entirely in markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UTMTool2.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage {

        public WebViewPage() {

            // Builds the XAML-declared controls; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
