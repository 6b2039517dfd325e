/*
 * Boots a Prism Xamarin.Forms app on the Unity container: RegisterTypes maps pages to navigation
 * names and sets up shared services, then OnInitialized opens the start page.
 */
using Prism.Unity;
using Unity;
using UTMTool2.Views;

namespace UTMTool2
{
    public class App : PrismApplication
    {
        public App() : base(null)
        {
        }

        protected override async void OnInitialized()
        {
            // The path pushes InputPage inside MyNavigationPage; the segment names resolve because
            // each page was registered under its class name below.
            await NavigationService.NavigateAsync("MyNavigationPage/InputPage");
        }

        protected override void RegisterTypes()
        {
            Container.RegisterTypeForNavigation<MyNavigationPage>();
            Container.RegisterTypeForNavigation<InputPage>();
            Container.RegisterTypeForNavigation<InfoPage>();
            Container.RegisterTypeForNavigation<WebViewPage>();
            Container.RegisterTypeForNavigation<AbbildungskorrektionPage>();
            Container.RegisterTypeForNavigation<HoehenkorrektionPage>();
            // The container-controlled lifetime makes one shared instance, so every resolver sees
            // the same UTMLocation and UTMBerechnungen state.
            Container.RegisterType<Models.UTMLocation>(new Unity.Lifetime.ContainerControlledLifetimeManager());
            Container.RegisterType<Models.UTMBerechnungen>(new Unity.Lifetime.ContainerControlledLifetimeManager());
            // Registered without a lifetime manager, so each resolve builds a new VersionInfo.
            Container.RegisterType<IVersionInfo, VersionInfo>();
        }
    }
}
