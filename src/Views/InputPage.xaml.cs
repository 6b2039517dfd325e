/*
 * Code-behind of the input page; InitializeComponent loads its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UTMTool2.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InputPage : ContentPage {
        public InputPage() {
            InitializeComponent();
        }
    }
}
