/*
 * Computes a scale factor from the easting, and applies the stored Massstab with a height factor
 * (1 - hoehe/6382) to a 1000-unit length, a distance and an area; CalcMassstab returns its factor
 * without storing it.
 */
using System;

namespace UTMTool2.Models
{
    public class UTMBerechnungen
    {
        public UTMBerechnungen(UTMLocation location)
        {
            _location = location;
        }

        private UTMLocation _location;

        public Double CalcMassstab()
        {
            var d = _location.RechtswertUTM / 1000;
            // Example: RechtswertUTM 600000 gives d 600, so 1 + 100²/(2·6382²) ≈ 1.000123, and
            // multiplying by 0.9996 gives ≈ 0.99972.
            var k00 = (1 + (Math.Pow((d - 500), 2) / (2 * Math.Pow(6382, 2)))) * 0.9996;
            return k00;
        }

        public Double CalcReduktion(double hoehe)
        {
            var Ed = 1000 * _location.Massstab * (1 - (hoehe / 6382));
            // With Massstab 0.9996 and hoehe 0, Ed is 999.6 and the result is −40.
            var reduktionM = Ed * 100 - 100000;
            return reduktionM;
        }

        public Double CalcStrecke(double streckeGemessen, double hoehe)
        {
            var streckeReduziert = streckeGemessen * _location.Massstab * (1 - (hoehe / 6382));
            return streckeReduziert;
        }

        public Double CalcFlaeche(double flaecheGemessen, double hoehe)
        {
            var flaecheReduziert = flaecheGemessen * (Math.Pow(_location.Massstab, 2)) * (Math.Pow((1 - (hoehe / 6382)), 2));
            return flaecheReduziert;
        }
    }
}
