/*
 * Backs a page that turns user-entered height, undulation and measured values into projected
 * results. All arithmetic is delegated to UTMBerechnungen, and this class only gathers inputs and
 * stores the outputs. Each input setter relies on SetProperty returning true only when the value
 * actually changed. Only then does it pass (height + undulation) / 1000 to the calculation
 * methods. The results are assigned through their own properties, so bound views receive change
 * notifications for them too.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using UTMTool2.Models;
using Xamarin.Forms;

namespace UTMTool2.ViewModels
{
    /// <summary>
    /// Recomputes the reduction, the projected distance and area whenever the scale, height,
    /// undulation or a measured value changes. The map scale is kept in the shared location object.
    /// </summary>
    public class HoehenkorrektionPageViewModel : BindableBase, INavigationAware
    {
        private INavigationService _navigationService;

        /// <summary>
        /// _location holds the scale that Massstab exposes, while _berechnungen performs every
        /// calculation.
        /// </summary>
        private UTMLocation _location;
        private UTMBerechnungen _berechnungen;

        private double _massstab;
        private double _reduktion;

        /// <summary>
        /// With the default height of 50 and undulation of 45, the argument passed to each
        /// calculation is (50 + 45) / 1000 = 0.095.
        /// </summary>
        private double _hoehe = 50;
        private double _undulation = 45;

        /// <summary>
        /// These are the default measured distance and area; their projected counterparts stay 0
        /// until the constructor computes them.
        /// </summary>
        private double _streckeGemessen = 1000;
        private double _streckeAbgebildet;
        private double _flaecheGemessen = 10000;
        private double _flaecheAbgebildet;

        public HoehenkorrektionPageViewModel(INavigationService navigationService, UTMLocation location, UTMBerechnungen berechnungen)
        {
            _navigationService = navigationService;
            _location = location;
            _berechnungen = berechnungen;

            // The projected values are filled once at construction so the page starts with results
            // for the default inputs.
            Reduktion = _berechnungen.CalcReduktion((_hoehe + _undulation) / 1000);
            FlaecheAbgebildet = _berechnungen.CalcFlaeche(_flaecheGemessen, (_hoehe + _undulation) / 1000);
            StreckeAbgebildet = _berechnungen.CalcStrecke(_streckeGemessen, (_hoehe + _undulation) / 1000);
        }

        /// <summary>
        /// The getter reads the scale from the location object, but the setter's change check
        /// compares against the local _massstab copy, which starts at 0. On a change, the new value
        /// is written through to the location, and all three results are recomputed with the
        /// current height sum.
        /// </summary>
        public double Massstab
        {
            get => _location.Massstab;
            set
            {
                if (SetProperty(ref _massstab, value))
                {
                    _location.Massstab = _massstab;
                    Reduktion = _berechnungen.CalcReduktion((_hoehe + _undulation) / 1000);
                    StreckeAbgebildet = _berechnungen.CalcStrecke(_streckeGemessen, (_hoehe + _undulation) / 1000);
                    FlaecheAbgebildet = _berechnungen.CalcFlaeche(_flaecheGemessen, (_hoehe + _undulation) / 1000);
                }
            }
        }

        /// <summary>
        /// A value written here is replaced the next time any height, undulation or scale setter
        /// recomputes the results.
        /// </summary>
        public double Reduktion
        {
            get => _reduktion;
            set
            {
                SetProperty(ref _reduktion, value);
            }
        }

        public double Hoehe
        {
            get => _hoehe;
            set
            {
                if (SetProperty(ref _hoehe, value))
                {
                    // Height affects every result, so reduction, distance and area are refreshed.
                    Reduktion = _berechnungen.CalcReduktion((_hoehe + _undulation) / 1000);
                    StreckeAbgebildet = _berechnungen.CalcStrecke(_streckeGemessen, (_hoehe + _undulation) / 1000);
                    FlaecheAbgebildet = _berechnungen.CalcFlaeche(_flaecheGemessen, (_hoehe + _undulation) / 1000);
                }
            }
        }

        public double Undulation
        {
            get => _undulation;
            set
            {
                if (SetProperty(ref _undulation, value))
                {
                    Reduktion = _berechnungen.CalcReduktion((_hoehe + _undulation) / 1000);
                    StreckeAbgebildet = _berechnungen.CalcStrecke(_streckeGemessen, (_hoehe + _undulation) / 1000);
                    FlaecheAbgebildet = _berechnungen.CalcFlaeche(_flaecheGemessen, (_hoehe + _undulation) / 1000);
                }
            }
        }

        /// <summary>
        /// A distance change refreshes only the projected distance, because the reduction and area
        /// calculations do not take it as input.
        /// </summary>
        public double StreckeGemessen
        {
            get => _streckeGemessen;
            set
            {
                if (SetProperty(ref _streckeGemessen, value))
                {
                    StreckeAbgebildet = _berechnungen.CalcStrecke(_streckeGemessen, (_hoehe + _undulation) / 1000);
                }
            }
        }

        public double StreckeAbgebildet
        {
            get => _streckeAbgebildet;
            set
            {
                SetProperty(ref _streckeAbgebildet, value);
            }
        }

        /// <summary>
        /// An area change refreshes only the projected area, leaving the reduction and distance
        /// untouched.
        /// </summary>
        public double FlaecheGemessen
        {
            get => _flaecheGemessen;
            set
            {
                if (SetProperty(ref _flaecheGemessen, value))
                {
                    FlaecheAbgebildet = _berechnungen.CalcFlaeche(_flaecheGemessen, (_hoehe + _undulation) / 1000);
                }
            }
        }

        public double FlaecheAbgebildet
        {
            get => _flaecheAbgebildet;
            set
            {
                SetProperty(ref _flaecheAbgebildet, value);
            }
        }

        /// <summary>
        /// The navigation callbacks do nothing, so inputs persist only for the lifetime of this
        /// instance, apart from the scale written into the location.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {

        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {

        }
    }
}
