namespace UTMTool2.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class InputPage : global::Xamarin.Forms.ContentPage {
        public InputPage() {
            this.InitializeComponent();
        }
    }
}
