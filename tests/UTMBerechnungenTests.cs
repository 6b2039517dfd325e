/*
 * Checks the UTM formulas directly, without the app: the scale derived from the easting, the
 * reduction in cm per km, and distance and area, each with a further height factor of (1 - h /
 * 6382) for a height h in km.
 */
using UTMTool2.Models;
using Xunit;

namespace UTMTool2.Tests
{
    public class UTMBerechnungenTests
    {
        /// <summary>
        /// Only easting and scale are set. The tests show that CalcMassstab reads the easting while
        /// the other methods read the stored scale.
        /// </summary>
        static UTMBerechnungen Berechnungen(double rechtswert, double massstab) =>
            new UTMBerechnungen(new UTMLocation { RechtswertUTM = rechtswert, Massstab = massstab });

        [Fact]
        public void Massstab_is_0_9996_on_the_central_meridian_and_grows_away_from_it()
        {
            // An easting of 500 000 m lies on the central meridian, so the scale is exactly 0.9996
            // even though the stored scale is 0.
            Assert.Equal(0.9996, Berechnungen(500000, 0).CalcMassstab(), 9);
            // 100 km off: 0.9996 * (1 + 100² / (2 * 6382²))
            Assert.Equal(0.9996 * (1 + 10000.0 / (2 * 6382.0 * 6382.0)), Berechnungen(400000, 0).CalcMassstab(), 12);
        }

        [Fact]
        public void Reduktion_is_in_cm_per_km_and_reduced_for_height()
        {
            // (0.9996 - 1) * 100 000 = -40 cm per km; the easting of 0 plays no part.
            Assert.Equal(-40, Berechnungen(0, 0.9996).CalcReduktion(0), 9);
            // 6.382 km of height shrinks by a further thousandth: 999.6 m * 0.999 per km.
            Assert.Equal(999.6 * 0.999 * 100 - 100000, Berechnungen(0, 0.9996).CalcReduktion(6.382), 9);
        }

        [Fact]
        public void Strecke_scales_with_the_factor_and_Flaeche_with_its_square_both_reduced_for_height()
        {
            var berechnungen = Berechnungen(0, 0.9996);
            Assert.Equal(999.6, berechnungen.CalcStrecke(1000, 0), 9);
            // 10 000 m² * 0.9996² = 9 992.0016 m².
            Assert.Equal(9992.0016, berechnungen.CalcFlaeche(10000, 0), 9);
            Assert.Equal(999.6 * 0.999, berechnungen.CalcStrecke(1000, 6.382), 9);
            Assert.Equal(9992.0016 * 0.999 * 0.999, berechnungen.CalcFlaeche(10000, 6.382), 9);
        }
    }
}
