// Stand-in for the phone: no Android or iOS head runs here, so this console program does the
// platform's part that Xamarin.Forms needs (platform services, one main thread), starts
// `new App()`, prints the current page as text and takes typed touches from standard input.
// It renders nothing and loads no web page.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UTMTool2;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DeviceStub
{
    public static class Program
    {
        public static void Main()
        {
            var phone = new Phone();
            Console.Write(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                var message = phone.Touch(line.Trim());
                Console.Write(message != null ? message + "\n" : phone.Screen());
            }
        }
    }

    /// <summary>The app on the phone: its main thread, its screen and the touches.</summary>
    public class Phone
    {
        readonly MainThread _mainThread = new MainThread();

        public Phone()
        {
            // The phone's locale: the app is German.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Xamarin.Forms.Device.PlatformServices = new PlatformServices(_mainThread);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            _mainThread.Run(() => App = new App());
        }

        public App App { get; private set; }

        public Page CurrentPage => App.MainPage.Navigation.NavigationStack.LastOrDefault() ?? App.MainPage;

        /// <summary>Runs one typed touch; returns a line to say when it could not be done.</summary>
        public string Touch(string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1] : "";
            var elements = Visible(CurrentPage).ToList();
            Action action;
            switch (parts[0])
            {
                case "search":
                    var searchBar = elements.OfType<SearchBar>().FirstOrDefault();
                    if (searchBar == null)
                        return "Keine Suchleiste auf dieser Seite.";
                    action = () =>
                    {
                        searchBar.Text = argument;
                        searchBar.OnSearchButtonPressed();
                    };
                    break;
                case "tap":
                    var button = elements.OfType<Button>().FirstOrDefault(b => b.Text == argument);
                    var item = CurrentPage.ToolbarItems.FirstOrDefault(t => t.Text == argument);
                    var cell = elements.OfType<TextCell>().FirstOrDefault(c => c.Text == argument);
                    if (button != null)
                        action = button.SendClicked;
                    else if (item != null)
                        action = ((IMenuItemController)item).Activate;
                    else if (cell != null)
                        action = () => ((ITableViewController)cell.Parent).Model.RowSelected(cell);
                    else
                        return $"Nichts zum Tippen: {argument}";
                    break;
                case "slide":
                    var values = argument.Split(' ');
                    var sliders = elements.OfType<Slider>().ToList();
                    if (values.Length != 2 || !int.TryParse(values[0], out var n) || n < 1 || n > sliders.Count
                        || !double.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                        return $"Kein Schieberegler: {argument}";
                    action = () => sliders[n - 1].Value = value;
                    break;
                case "back":
                    var handled = false;
                    _mainThread.Run(() => handled = App.MainPage.SendBackButtonPressed());
                    return handled ? null : "Keine Seite zum Zurückgehen.";
                default:
                    return $"Unbekannter Befehl: {line}";
            }
            _mainThread.Run(action);
            return null;
        }

        /// <summary>The current page as text: title, toolbar, then the visible elements in order.</summary>
        public string Screen()
        {
            var page = CurrentPage;
            var text = new StringBuilder($"=== {page.Title} ===\n");
            foreach (var item in page.ToolbarItems)
                text.Append($"[{item.Text}]\n");
            var slider = 0;
            foreach (var element in Visible(page))
            {
                switch (element)
                {
                    case Label label when !string.IsNullOrEmpty(label.Text): text.Append(label.Text).Append('\n'); break;
                    case SearchBar searchBar: text.Append($"Suche ({searchBar.Placeholder}): {searchBar.Text}\n"); break;
                    case Button button: text.Append($"[{button.Text}]\n"); break;
                    case Slider s: text.Append($"Schieberegler {++slider}: {s.Value} ({s.Minimum} - {s.Maximum})\n"); break;
                    case TableSection section when !string.IsNullOrEmpty(section.Title): text.Append($"-- {section.Title}\n"); break;
                    case TextCell cell: text.Append(cell.Detail == null ? $"> {cell.Text}\n" : $"> {cell.Text} ({cell.Detail})\n"); break;
                    case WebView webView: text.Append($"WebView: {(webView.Source as UrlWebViewSource)?.Url}\n"); break;
                }
            }
            return text.Append('\n').ToString();
        }

        static IEnumerable<BindableObject> Visible(BindableObject element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return element;
            IEnumerable<BindableObject> children = (element as Element)?.LogicalChildren ?? Enumerable.Empty<Element>();
            if (element is TableView table)
                children = table.Root;
            else if (element is TableSection section)
                children = section;
            else if (element is ViewCell viewCell)
                children = new[] { viewCell.View };
            foreach (var child in children)
                foreach (var descendant in Visible(child))
                    yield return descendant;
        }
    }

    /// <summary>
    /// The one main thread: work posted to it runs in order on the thread that calls Run, which
    /// returns when the action and all the async work it started have finished.
    /// </summary>
    public class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        int _operations;

        public Thread Thread { get; private set; }

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
            _queue.Add(() => { });
        }

        public void Run(Action action)
        {
            Thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            action();
            while (Volatile.Read(ref _operations) > 0 || _queue.Count > 0)
                _queue.Take()();
        }
    }

    class PlatformServices : IPlatformServices
    {
        readonly MainThread _mainThread;

        public PlatformServices(MainThread mainThread)
        {
            _mainThread = mainThread;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != _mainThread.Thread;

        public string RuntimePlatform => "Device";

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public void BeginInvokeOnMainThread(Action action) => _mainThread.Post(_ => action(), null);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        /// <summary>
        /// Named font sizes are fixed numbers here whatever the target element type or useOldSizes,
        /// whereas a real platform derives them from its own font settings.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size == NamedSize.Micro ? 10 : size == NamedSize.Small ? 12 : size == NamedSize.Large ? 22 : 14;
        public Color GetNamedColor(string name) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        /// <summary>
        /// OpenUriAction and StartTimer throw here. On a real platform, OpenUriAction hands the
        /// address to the system, and StartTimer keeps calling the callback at the interval for as
        /// long as it returns true.
        /// </summary>
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
