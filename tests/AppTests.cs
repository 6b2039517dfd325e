using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using DeviceStub;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using UTMTool2.ViewModels;
using UTMTool2.Views;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UTMTool2.Tests
{
    /// <summary>The jobs, as a user does them: App on the device stand-in, the geocoding stand-in beside it.</summary>
    public class AppTests
    {
        /// <summary>
        /// Started on first use and then shared by all tests. Port 0 lets the system pick a free
        /// port, and pointing HttpClient.DefaultProxy at the resulting address routes the app's
        /// geocoding requests there.
        /// </summary>
        static readonly Lazy<WebApplication> GeocoderApp = new Lazy<WebApplication>(() =>
        {
            var app = Geocoder.Build(new[] { "--urls", "http://127.0.0.1:0" });
            app.Start();
            HttpClient.DefaultProxy = new WebProxy(app.Urls.First());
            return app;
        });

        static Phone Start()
        {
            // Reading Value starts the geocoder, so it is running before the app can search.
            _ = GeocoderApp.Value;
            return new Phone();
        }

        /// <summary>
        /// Touch returns null when the touch was carried out, so Assert.Null fails the test on any
        /// refusal message.
        /// </summary>
        static Phone AfterSearch(string text)
        {
            var phone = Start();
            Assert.Null(phone.Touch("search " + text));
            return phone;
        }

        static void Do(Phone phone, string touch) => Assert.Null(phone.Touch(touch));

        [Fact]
        public void Start_opens_Eingabe_inside_MyNavigationPage()
        {
            var phone = Start();

            var navigation = Assert.IsType<MyNavigationPage>(phone.App.MainPage);
            var input = Assert.IsType<InputPage>(navigation.RootPage);
            Assert.IsType<InputPageViewModel>(input.BindingContext);
            Assert.Equal("=== Eingabe ===\n[Info]\nSuche (Plz / Ort): \n\n", phone.Screen());
        }

        [Fact]
        public void Search_shows_the_place_in_UTM_with_its_scale()
        {
            var screen = AfterSearch("10115 Berlin").Screen();

            // 52.5200 N 13.4050 E: E 391 779 m, N 5 820 072 m in zone 33N, scale 0.999744.
            Assert.Contains("10115 Berlin, Deutschland\n", screen);
            // Under the German culture, northing 5 820 072 prints as 5.820.072 followed by a
            // decimal comma.
            Assert.Contains("\n5.820.072,", screen);
            Assert.Contains("\n391.779,", screen);
            Assert.Contains("\n33N\n", screen);
            Assert.Contains("\n0,999744\n", screen);
            Assert.Contains("[Abbildungskorrektion]", screen);
        }

        [Fact]
        public void Search_without_a_place_in_zones_29N_to_36N_finds_none()
        {
            var phone = Start();
            // Each of the three searches, including an empty one, must leave the not-found message
            // and neither UTM fields nor the correction button.
            foreach (var text in new[] { "Nirgendwo", "", "Tokio" })
            {
                Do(phone, "search " + text);
                var screen = phone.Screen();
                Assert.Contains("Kein passender Ort gefunden.", screen);
                Assert.DoesNotContain("Kennziffer", screen);
                Assert.DoesNotContain("[Abbildungskorrektion]", screen);
            }

            // Offline: nothing answers at the proxy.
            var proxy = HttpClient.DefaultProxy;
            // Nothing listens on loopback port 1, so the geocoding request fails; the search must
            // still complete and show the not-found message.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
            try
            {
                Do(phone, "search 10115 Berlin");
            }
            finally
            {
                // Restored in finally because the proxy is process-wide and later tests need the
                // geocoder.
                HttpClient.DefaultProxy = proxy;
            }
            Assert.Contains("Kein passender Ort gefunden.", phone.Screen());
        }

        [Fact]
        public void Abbildungskorrektion_shows_the_scale_and_recomputes_on_a_slide()
        {
            var phone = AfterSearch("10115 Berlin");
            Do(phone, "tap Abbildungskorrektion");
            var screen = phone.Screen();

            // The scale shown is rounded. The unrounded Berlin scale, about 0.9997437, gives
            // (0.9997437 - 1) * 100 000 = -25.6 cm per km, 999.744 m per 1000 m and 10 000 m² *
            // 0.9997437² = 9 994.875 m².
            Assert.StartsWith("=== Abbildungskorrektion ===\nMaßstab\n0,999744\nReduktion\n-25,6 cm / km\n", screen);
            Assert.Contains("\n999,744m\n", screen);
            Assert.Contains("\n9.994,875m²\n", screen);
            // slide n sets the n-th slider in screen order; here the first is the distance input
            // and the second the area input.
            Do(phone, "slide 1 2000");
            Assert.Contains("\n1.999,487m\n", phone.Screen());
            Do(phone, "slide 2 20000");
            Assert.Contains("\n19.989,750m²\n", phone.Screen());

            // A new scale recomputes every value: 0.9996 gives -40 cm / km.
            var viewModel = (AbbildungskorrektionPageViewModel)phone.CurrentPage.BindingContext;
            // Setting Massstab directly keeps the slider inputs of 2000 m and 20 000 m²: 2000 *
            // 0.9996 = 1999.2 and 20 000 * 0.9996² = 19 984.0032.
            viewModel.Massstab = 0.9996;
            Assert.Equal(-40, viewModel.Reduktion, 9);
            Assert.Equal(1999.2, viewModel.StreckeAbgebildet, 9);
            Assert.Equal(19984.0032, viewModel.FlaecheAbgebildet, 9);
        }

        [Fact]
        public void Hoehenkorrektion_reduces_for_height_and_undulation()
        {
            var phone = AfterSearch("10115 Berlin");
            Do(phone, "tap Abbildungskorrektion");
            Do(phone, "tap Höhenkorrektion");
            var screen = phone.Screen();

            // 50 m NHN + 45 m undulation: 1000 m * 0.999744 * (1 - 0.095 / 6382).
            Assert.Contains("Höhe NHN 50m\n", screen);
            Assert.Contains("Undulation 45m\n", screen);
            // 999.7437 * (1 - 0.095 / 6382) ≈ 999.7288 m per km, which is -27.1 cm per km.
            Assert.Contains("Reduktion\n-27,1 cm / km\n", screen);
            Assert.Contains("\n999,729m\n", screen);
            // Height 1000 m plus undulation 45 m makes 1.045 km of reduction; setting the
            // undulation to 60 then makes 1.06 km.
            Do(phone, "slide 1 1000");
            Assert.Contains("Reduktion\n-42,0 cm / km\n", phone.Screen());
            Assert.Contains("\n999,580m\n", phone.Screen());
            Do(phone, "slide 2 60");
            Assert.Contains("Reduktion\n-42,2 cm / km\n", phone.Screen());
            Assert.Contains("\n999,578m\n", phone.Screen());
            // The fourth slider in screen order is the area input.
            Do(phone, "slide 4 20000");
            Assert.Contains("\n19.983,110m²\n", phone.Screen());

            // A new scale recomputes every value, still reduced for 1.06 km.
            var viewModel = (HoehenkorrektionPageViewModel)phone.CurrentPage.BindingContext;
            viewModel.Massstab = 0.9996;
            Assert.Equal(999.6 * (1 - 1.06 / 6382) * 100 - 100000, viewModel.Reduktion, 9);
            Assert.Equal(999.6 * (1 - 1.06 / 6382), viewModel.StreckeAbgebildet, 9);
            Assert.Equal(20000 * 0.9996 * 0.9996 * Math.Pow(1 - 1.06 / 6382, 2), viewModel.FlaecheAbgebildet, 9);
        }

        [Fact]
        public void Info_shows_the_version_of_the_app()
        {
            var phone = Start();
            Do(phone, "tap Info");
            var version = typeof(App).Assembly.GetName().Version;

            Assert.StartsWith("=== Impressum ===\n", phone.Screen());
            // The info row shows Major.Minor and the build number together.
            Assert.Contains($"> Version: {version.Major}.{version.Minor} ({version.Build})\n", phone.Screen());
            // back pops the info page off the navigation stack and returns to the input page.
            Do(phone, "back");
            Assert.StartsWith("=== Eingabe ===\n", phone.Screen());
        }

        [Fact]
        public void Blog_link_opens_its_address_in_the_WebView()
        {
            var phone = Start();
            Do(phone, "tap Info");
            // Screen reads the address from the WebView's source, so this checks that the url
            // parameter reached the web view.
            Do(phone, "tap UTM Abbildungskorrektur");

            Assert.IsType<WebViewPage>(phone.CurrentPage);
            Assert.Contains("WebView: https://blog.company.example/2014/06/utm-abbildungskorrektur.html\n", phone.Screen());
        }
    }
}
