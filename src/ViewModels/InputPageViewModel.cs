using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Unity;
using Xamarin.Forms;

using UTMTool2.Models;
using UTMTool2.Views;

namespace UTMTool2.ViewModels
{
    /// <summary>
    /// Drives the input page: geocodes a place name, converts it to UTM for zones 29–36 and exposes
    /// the results for binding.
    /// </summary>
    public class InputPageViewModel : BindableBase
    {
        #region Private Felder
        private INavigationService _navigationService;

        private string _ort;
        private string _searchResultText;
        private string _kennziffer;
        private double _latitude;
        private double _longitude;
        private double _hochwertUTM;
        private double _rechtswertUTM;
        private double _massstab;
        private Boolean _isVisible;

        private UTMLocation _location;
        private UTMBerechnungen _berechnungen;

        #endregion
        // Ende Private Felder

        #region Konstruktor (Initialisierung)

        public InputPageViewModel(INavigationService navigationService, UTMLocation location, UTMBerechnungen berechnungen)
        {
            _navigationService = navigationService;

            _location = location;
            _berechnungen = berechnungen;

            // The command parameter is the search text passed from the view, not the Ort property.
            StartSearchCommand = new DelegateCommand<String>(async (obj) => await StartSearch(obj));
            GoToInfoCommand = new DelegateCommand(async () => await NavigateToInfoPage());
            GoToAkCommand = new DelegateCommand(async () => await NavigateToAbbildungskorrektur());
        }

        #endregion
        // Ende Konstruktor (Initialisierung)

        #region Delegate Properties für die Bindungen
        public DelegateCommand GoToInfoCommand { get; set; }
        public DelegateCommand GoToAkCommand { get; set; }

        // Delegate Command für Aktion bei Button-Click ("Suchen")
        public DelegateCommand<string> StartSearchCommand { get; set; }

        #endregion

        #region Public Properties für die Bindungen
        public String Ort
        {
            get { return _ort; }
            set { SetProperty(ref _ort, value); }
        }

        public String SearchResultText
        {
            get { return _searchResultText; }
            set { SetProperty(ref _searchResultText, value); }
        }

        public string Kennziffer
        {
            get { return _kennziffer; }
            set { SetProperty(ref _kennziffer, value); }
        }

        public double Latitude
        {
            get { return _latitude; }
            set { SetProperty(ref _latitude, value); }
        }

        public double Longitude
        {
            get { return _longitude; }
            set { SetProperty(ref _longitude, value); }
        }

        public Double HochwertUTM
        {
            get { return _hochwertUTM; }
            set { SetProperty(ref _hochwertUTM, value); }
        }

        public Double RechtswertUTM
        {
            get { return _rechtswertUTM; }
            set { SetProperty(ref _rechtswertUTM, value); }
        }

        public Double Massstab
        {
            get { return _massstab; }
            set { SetProperty(ref _massstab, value); }
        }

        public Boolean IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }
        #endregion


        #region Private Methoden

        private async Task NavigateToInfoPage()
        {
            await _navigationService.NavigateAsync("InfoPage");
        }

        private async Task NavigateToAbbildungskorrektur()
        {
            await _navigationService.NavigateAsync("AbbildungskorrektionPage");
        }

        // Methode durchsucht Koordinaten vom Ort / stelle
        private async Task StartSearch(string searchString)
        {
            // Shown while the request runs; overwritten by either outcome of
            // ProcessGeoCodingResult.
            SearchResultText = "Suche Koordinaten...";

            try
            {
                var geoCodingResult = await GetGoogleCoords(searchString);

                ProcessGeoCodingResult(geoCodingResult);
            }
            catch
            {
                // Offline, an error reply or a body that is no JSON: the same message as any failure.
                SearchResultText = "Kein passender Ort gefunden.";
            }
        }

        
        // Verarbeitung der Ergebnis-Rückgabe der Koordinatensuche nach Ort / stelle
        private void ProcessGeoCodingResult(GoogleGeoCodeResult geoCodingResult)
        {
            try
            {
                // A null result, a missing status or an empty results array throws here or below
                // and ends in the catch, so any failure shows the same message.
                if (geoCodingResult.status.Equals("OK"))
                {
                    // ----Hier werden die Daten des Ort- Objekts an die View gebunden ----//
                    Ort = geoCodingResult.results[0].formatted_address;

                    // ---Hier werden die UTM Koordinaten berechnet----//

                    Latitude = geoCodingResult.results[0].geometry.location.lat;
                    Longitude = geoCodingResult.results[0].geometry.location.lng;

                    double[] coords = TransformCoordinates(Latitude, Longitude);
                   
                    // Index 1 is the northing (Hochwert), index 0 the easting (Rechtswert),
                    // following the x/y order of the transform.
                    _location.HochwertUTM = coords[1];
                    _location.RechtswertUTM = coords[0];

                    HochwertUTM = _location.HochwertUTM;
                    RechtswertUTM = _location.RechtswertUTM;

                    // CalcMassstab runs only after the UTM values are stored on the shared
                    // _location, so it must stay after these assignments.
                    _location.Massstab = _berechnungen.CalcMassstab();
                    Massstab = _location.Massstab;

                    // Clearing the status text and showing the result area happen only after every
                    // value is set, so a failure never reveals half-filled fields.
                    SearchResultText = String.Empty;
                    IsVisible = true;

                }
                else
                {
                    SearchResultText = "Kein passender Ort gefunden.";
                }

            }
            catch
            {
                // The catch swallows every exception of the evaluation; errors from GetGoogleCoords
                // itself are caught in StartSearch. Ort and Lat / Lon may already be overwritten,
                // so the result area is hidden.
                SearchResultText = "Kein passender Ort gefunden.";
                IsVisible = false;
            }
        }


        // Methode ruft Google-API auf, übergibt als Parameter die eingegebene Stringsuche
        private async Task<GoogleGeoCodeResult> GetGoogleCoords(string address)
        {
            // A null search string is sent as an empty address; the text is escaped so spaces and
            // umlauts survive in the query.
            string url = string.Format("http://maps.googleapis.com/maps/api/geocode/json?region=de&language=de&sensor=false&address={0}", Uri.EscapeDataString(address ?? string.Empty));

            using (var httpClient = new HttpClient())
            using (var result = await httpClient.GetAsync(url))
            {
                var json = await result.Content.ReadAsStringAsync();

                // Json-Objekt wird in Klasse "GoogleGeoCodeResult" geschrieben  
                return Newtonsoft.Json.JsonConvert.DeserializeObject<GoogleGeoCodeResult>(json);
            }


        }

        // Methode wandelt mit den von der google-API gelieferten Längen- & Breitengraden für den ausgesuchten
        // Ort (Orte im Umkreis natürlich ungenau) in UTM-Koordinaten um
        private double[] TransformCoordinates(double lat, double lng)
        {
            int zoneNumber = 0;

            // Berechne Zone/Zentralmeridian anhand des Längengrads
            if ((lng >= -12) && (lng < -6)) { Kennziffer = "29N"; zoneNumber = 29; }
            if ((lng >= -6) && (lng < 0)) { Kennziffer = "30N"; zoneNumber = 30; }
            if ((lng >= 0) && (lng < 6)) { Kennziffer = "31N"; zoneNumber = 31; }
            if ((lng >= 6) && (lng < 12)) { Kennziffer = "32N"; zoneNumber = 32; }
            if ((lng >= 12) && (lng < 18)) { Kennziffer = "33N"; zoneNumber = 33; }
            if ((lng >= 18) && (lng < 24)) { Kennziffer = "34N"; zoneNumber = 34; }
            if ((lng >= 24) && (lng < 30)) { Kennziffer = "35N"; zoneNumber = 35; }
            // A zone starts at its western border (e.g. 6.0 is 32N). A longitude outside -12..36
            // matches no range, so zoneNumber stays 0 and Kennziffer keeps its previous value.
            if ((lng >= 30) && (lng < 36)) { Kennziffer = "36N"; zoneNumber = 36; }

            if (zoneNumber > 0)
            {
                // Koordinatentransformation

                // Schaffe eine Transformationsinstanz
                var ctFac = new CoordinateTransformationFactory();

                // WGS84-Geowert
                CoordinateSystem wgs84 = GeographicCoordinateSystem.WGS84;

                //UTM
                CoordinateSystem utmWGS84 = ProjectedCoordinateSystem.WGS84_UTM(zoneNumber, true);

                // Erstelle ein Transformationsobjekt, um WGS84 nach UTM zu transformieren.
                var trans = ctFac.CreateFromCoordinateSystems(wgs84, utmWGS84);

                // Modell für die Eingabe erstellen: Längen- & Breitengrad

                double[] global = { lng, lat };

                // Durchführen der Transformation
                double[] result = trans.MathTransform.Transform(global);

                // Umgerechnete UTM-Koordinaten
                return result;     // UTM-HW -> result[1], UTM-RW -> result[0]
            }


            // Reached when no zone matched; indexing coords in ProcessGeoCodingResult then throws,
            // which its catch reports as "Kein passender Ort gefunden.".
            return null; // null wird an ProcessGeocodingResult zurückgegeben.
        }
        #endregion
    }

}
