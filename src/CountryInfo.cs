/*
 * Serializable record of one country's code, names, coordinates and languages, with constructors
 * for entries that have names only, coordinates as well, or languages too. Coordinates default to
 * 0.
 */
using System.Collections.Generic;

[System.Serializable]
public class CountryInfo {
	public float lng;
	public float lat;
	public string countryCode = string.Empty;
	public string countryName = string.Empty;
	public string continentName = string.Empty;
	public List<string> languages = new List<string>();

	public CountryInfo(string newCountryCode, string newCountryName, string newContinentName ) {
		countryCode = newCountryCode;
		countryName = newCountryName;
		continentName = newContinentName;
		lng = 0;
		lat = 0;
	}

	public CountryInfo(string newCountryCode, string newCountryName, string newContinentName, float newLng, float newLat ) {
		countryCode = newCountryCode;
		countryName = newCountryName;
		continentName = newContinentName;
		lng = newLng;
		lat = newLat;
	}

	public CountryInfo(string newCountryCode, string newCountryName, string newContinentName, float newLng, float newLat, string[] newLanguages ) {
		countryCode = newCountryCode;
		countryName = newCountryName;
		continentName = newContinentName;
		lng = newLng;
		lat = newLat;
		// Copies the array element by element, so later changes to the caller's array don't reach
		// this entry. The array must not be null.
		for (int a=0; a<newLanguages.Length; a++) {
			languages.Add(newLanguages[a]);
		}
	}
}
