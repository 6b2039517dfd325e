/*
 * View model for the web view page. When the page is navigated to, it copies the "url" navigation
 * parameter into Source, and SetProperty raises PropertyChanged so a view bound to Source follows.
 */
using Prism.Mvvm;
using Prism.Navigation;

namespace UTMTool2.ViewModels
{
    /// <summary>
    /// Shows the web address that InfoPageViewModel hands on under "url".
    /// </summary>
    public class WebViewPageViewModel : BindableBase, INavigationAware
    {
        private string _source;
        public string Source
        {
            get { return _source; }
            set { SetProperty(ref _source, value); }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.TryGetValue("url", out var url))
            {
                // If "url" holds something other than a string, Source becomes null. If there is
                // no "url" parameter at all, Source keeps its old value.
                Source = url as string;
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {

        }
    }
}
