/*
 * Backs a page that shows how a scale factor changes a measured distance, an area and a per-1000
 * reduction, always at height 0. Changing Massstab writes it into the UTMLocation and recomputes
 * all three outputs. Changing a measured input recomputes only its own output. GoToHkCommand
 * navigates to HoehenkorrektionPage.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using UTMTool2.Models;

namespace UTMTool2.ViewModels
{
    public class AbbildungskorrektionPageViewModel : BindableBase, INavigationAware
    {
        public AbbildungskorrektionPageViewModel(INavigationService navigationService, UTMLocation location, UTMBerechnungen berechnungen)
        {
            _navigationService = navigationService;
            _location = location;
            _berechnungen = berechnungen;

            // Initial outputs use whatever Massstab the location already holds, together with the
            // 1000 and 10000 field defaults, which C# initialises before this constructor body
            // runs.
            Reduktion = _berechnungen.CalcReduktion(0);
            FlaecheAbgebildet = _berechnungen.CalcFlaeche(_flaecheGemessen, 0);
            StreckeAbgebildet = _berechnungen.CalcStrecke(_streckeGemessen, 0);

            GoToHkCommand = new DelegateCommand(async () =>
            {
                await NavigateToHoehekorrektur();
            });
        }

        #region Commands
        public DelegateCommand GoToHkCommand { get; set; }
        #endregion

        #region Variables/Properties
        private INavigationService _navigationService;
        private UTMLocation _location;
        private UTMBerechnungen _berechnungen;

        private double _massstab;
        /// <summary>
        /// The getter reads the location, but the setter compares against the _massstab backing
        /// field, so SetProperty's change check follows that field rather than the location's
        /// value.
        /// </summary>
        public double Massstab
        {
            get { return _location.Massstab; }
            set
            {
                if (SetProperty(ref _massstab, value))
                {
                    // The location is updated before recomputing because the calculations read
                    // Massstab from their own UTMLocation; the outputs change only if
                    // _berechnungen was built on this same instance.
                    _location.Massstab = _massstab;
                    Reduktion = _berechnungen.CalcReduktion(0);
                    StreckeAbgebildet = _berechnungen.CalcStrecke(_streckeGemessen, 0);
                    FlaecheAbgebildet = _berechnungen.CalcFlaeche(_flaecheGemessen, 0);
                }
            }
        }

        private double _reduktion;
        public double Reduktion
        {
            get
            { return _reduktion; }
            set
            {
                SetProperty(ref _reduktion, value);
            }
        }

        private double _streckeGemessen = 1000;
        public double StreckeGemessen
        {
            get
            { return _streckeGemessen; }
            set
            {
                // SetProperty returns false for an unchanged value, so recomputation runs only on
                // an actual change.
                if (SetProperty(ref _streckeGemessen, value))
                {
                    StreckeAbgebildet = _berechnungen.CalcStrecke(value, 0);
                }
                   
            }
        }

        private double _streckeAbgebildet;
        public double StreckeAbgebildet
        {
            get
            { return _streckeAbgebildet; }
            set
            {
                SetProperty(ref _streckeAbgebildet, value);
            }
        }

        private double _flaecheGemessen = 10000;
        public double FlaecheGemessen
        {
            get
            { return _flaecheGemessen; }
            set
            {
                if (SetProperty(ref _flaecheGemessen, value))
                {
                    // Area scales with the factor squared: 10000 at Massstab 0.9996 becomes about
                    // 9992.0.
                    FlaecheAbgebildet = _berechnungen.CalcFlaeche(value, 0);
                }
                   
            }
        }

        private double _flaecheAbgebildet;
        public double FlaecheAbgebildet
        {
            get
            { return _flaecheAbgebildet; }
            set
            {
                SetProperty(ref _flaecheAbgebildet, value);
            }
        }
        #endregion

        #region Methods
        private async Task NavigateToHoehekorrektur()
        {
            await _navigationService.NavigateAsync("HoehenkorrektionPage");
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Navigation callbacks do nothing; the page reads no navigation parameters.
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
        #endregion
    }
}
