/*
 * Mutable holder for a UTM position, its scale factor and height values, and measured versus
 * reduced distance and area; UTMBerechnungen reads RechtswertUTM and Massstab from it.
 */
using System;

namespace UTMTool2.Models
{
    public class UTMLocation
    {
        //UTM Koordinatensystem

        public Double HochwertUTM { get; set; }
        public Double RechtswertUTM { get; set; }
        public Double Massstab { get; set; }

        //UTM Höhenmeter
        public Double Hoehe { get; set; }
        public Double Undulation { get; set; }       

        public Double StreckeGemessen { get; set; }
        public Double StreckeReduziert { get; set; }

        public Double FlaecheGemessen { get; set; }
        public Double FlaecheReduziert { get; set; }
    }
}
