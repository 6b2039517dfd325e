/*
 * Backs an info page by building a version label once at construction from the injected version
 * source, and by exposing a command that navigates to "WebViewPage" with the command's string
 * argument passed as the "url" navigation parameter.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Threading.Tasks;

namespace UTMTool2.ViewModels
{
    public class InfoPageViewModel : BindableBase
    {
        INavigationService _navigationService;
        IVersionInfo _versionInfo;

        public InfoPageViewModel(INavigationService navigationService, IVersionInfo versionInfo)
        {
            _navigationService = navigationService;
            _versionInfo = versionInfo;

            var version = _versionInfo.GetVersion();
            var build = _versionInfo.GetBuild();
            // For example, a version of 2.1 and a build of 45 give "Version: 2.1 (45)". The label
            // is computed only here, so it does not refresh later.
            VersionString = $"Version: {version} ({build})";

            GoToBlogCommand = new DelegateCommand<string>(async (obj) => await NavigateToWebView(obj));
        }

        string _versionString;

        public string VersionString
        {
            get
            {
                return _versionString;
            }
            set
            {
                // SetProperty raises property-change notification only when the value actually
                // differs.
                SetProperty(ref _versionString, value);
            }
        }

        public DelegateCommand<string> GoToBlogCommand { get; set; }

        async Task NavigateToWebView(string url)
        {
            var navParams = new NavigationParameters();
            navParams.Add("url", url);
            await _navigationService.NavigateAsync("WebViewPage", navParams);
        }
    }
}
