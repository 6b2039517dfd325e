// Stand-in for the geocoding web service that InputPageViewModel.GetGoogleCoords asks. It answers
// GET /maps/api/geocode/json?address=... from the place table orte.csv beside it: every place whose
// postcode or name is a word of the address, or status ZERO_RESULTS. The app reaches it through
// the http proxy setting, so the request keeps its own address.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

Geocoder.Build(args).Run();

public static class Geocoder
{
    public static WebApplication Build(string[] args)
    {
        var orte = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "orte.csv")).Skip(1)
            .Select(line => line.Split(';')).ToList();
        var app = WebApplication.CreateBuilder(args).Build();
        app.MapGet("/maps/api/geocode/json", (string? address) =>
        {
            var words = (address ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            var results = orte
                .Where(ort => words.Any(word => word == ort[0] || string.Equals(word, ort[1], StringComparison.OrdinalIgnoreCase)))
                .Select(ort => new
                {
                    formatted_address = $"{ort[0]} {ort[1]}, {ort[2]}",
                    geometry = new { location = new { lat = double.Parse(ort[3], CultureInfo.InvariantCulture), lng = double.Parse(ort[4], CultureInfo.InvariantCulture) } },
                })
                .ToList();
            return Results.Json(new { status = results.Count > 0 ? "OK" : "ZERO_RESULTS", results });
        });
        return app;
    }
}
