/*
 * Holds a deserialized geocoding reply: a status and a list of results. Each result has a
 * formatted address and a geometry that wraps a location of latitude and longitude. The lowercase,
 * underscored property names match the reply's keys one to one.
 */
using System;
using System.Collections.Generic;

namespace UTMTool2.Models
{
    /// <summary>
    /// JSON-Antwort der Geocoding-API, nur mit den Feldern, die InputPageViewModel liest.
    /// </summary>
    public class GoogleGeoCodeResult
    {
        public String status { get; set; }
        public List<Result> results { get; set; }

        public class Result
        {
            public String formatted_address { get; set; }
            public Geometry geometry { get; set; }
        }

        public class Geometry
        {
            public Location location { get; set; }
        }

        public class Location
        {
            public Double lat { get; set; }
            public Double lng { get; set; }
        }
    }
}
