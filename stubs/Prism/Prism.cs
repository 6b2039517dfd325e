// Stand-in for Prism (Prism.Forms with Prism.Unity.Forms, 6.x), which no registry here serves.
// It holds only the members that UTMTool2 calls: BindableBase, the view-model locator, the
// delegate commands, page navigation by name and the Unity-based application.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false,
                propertyChanged: OnAutowireViewModelChanged);

        public static bool GetAutowireViewModel(BindableObject bindable) => (bool)bindable.GetValue(AutowireViewModelProperty);

        // UTMTool2.Views.XPage -> UTMTool2.ViewModels.XPageViewModel in the page's assembly; a page
        // without such a class keeps its BindingContext.
        static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bool)newValue || !(bindable is Page page))
                return;
            var viewType = page.GetType();
            var viewModelType = viewType.Assembly.GetType(viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel");
            if (viewModelType == null)
                return;
            var container = ((Unity.PrismApplication)Application.Current).Container;
            page.BindingContext = container.Resolve(viewModelType, null,
                new DependencyOverride<INavigationService>(new PageNavigationService(container, page)));
        }
    }
}

namespace Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute((T)parameter);
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute) : base(_ => execute())
        {
        }
    }
}

namespace Prism.Navigation
{
    public class NavigationParameters : Dictionary<string, object>
    {
    }

    public interface INavigationAware
    {
        void OnNavigatingTo(NavigationParameters parameters);
        void OnNavigatedTo(NavigationParameters parameters);
        void OnNavigatedFrom(NavigationParameters parameters);
    }

    public interface INavigationService
    {
        Task NavigateAsync(string name, NavigationParameters parameters = null);
    }

    /// <summary>
    /// Navigates from its page, or from the application when the page is null. The name is a path
    /// of page names registered for navigation, separated by '/': from the application the first
    /// becomes MainPage, each further page is pushed onto the navigation stack of the one before.
    /// </summary>
    public class PageNavigationService : INavigationService
    {
        readonly IUnityContainer _container;
        readonly Page _page;

        public PageNavigationService(IUnityContainer container, Page page)
        {
            _container = container;
            _page = page;
        }

        public async Task NavigateAsync(string name, NavigationParameters parameters = null)
        {
            parameters = parameters ?? new NavigationParameters();
            Page parent = null;
            foreach (var segment in name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var page = (Page)_container.Resolve<object>(segment);
                (page.BindingContext as INavigationAware)?.OnNavigatingTo(parameters);
                var from = parent ?? _page;
                if (from == null)
                    Application.Current.MainPage = page;
                else
                {
                    (from.BindingContext as INavigationAware)?.OnNavigatedFrom(parameters);
                    await from.Navigation.PushAsync(page);
                }
                (page.BindingContext as INavigationAware)?.OnNavigatedTo(parameters);
                parent = page;
            }
        }
    }
}

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        /// <param name="container">The container to use; null makes a new one.</param>
        protected PrismApplication(IUnityContainer container)
        {
            Container = container ?? new UnityContainer();
            NavigationService = new PageNavigationService(Container, null);
            RegisterTypes();
            OnInitialized();
        }

        public IUnityContainer Container { get; }

        public INavigationService NavigationService { get; }

        protected abstract void RegisterTypes();

        protected abstract void OnInitialized();
    }

    public static class UnityExtensions
    {
        /// <summary>Registers the page under its class name, the name NavigateAsync uses.</summary>
        public static IUnityContainer RegisterTypeForNavigation<TView>(this IUnityContainer container) where TView : Page
        {
            return container.RegisterType<object, TView>(typeof(TView).Name);
        }
    }
}
