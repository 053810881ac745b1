/*
 * Works out the player's country from a given code, a code saved in PlayerPrefs, or a lookup by
 * IP, then fills in the country and continent names from the sibling CountryData. Locate resets
 * every public result, resolves a code and ends by setting success and done, which callers can
 * poll because the work runs as a coroutine. A failed lookup ends with the code XX, and a
 * successful code is written back to PlayerPrefs.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CountryData))]
public class CountryDetection : MonoBehaviour {
	
	public CountryData countryData;

	public bool autoStart = false;
	public string geonamesUsername = string.Empty;

	public bool saveCountryCode = false;

	public float lng;
	public float lat;

	public string countryCode = string.Empty;
	public string countryName = string.Empty;
	public string continentName = string.Empty;

	public Texture2D flagTexture = null;
	public string flagPath = "flags/";
	public Vector2 flagDimensions = new Vector2(56,42);

	public bool done = false;
	public bool success = false;
	public string statusMessage = string.Empty;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Awake() {
		// Falls back to the required CountryData on the same object.
		if (countryData == null) {
			countryData = gameObject.GetComponent<CountryData>();
		}
		if (autoStart) {
			StartCoroutine(Locate());
		}
	}

	// locate via ip
	public void LocateNow() {
		StartCoroutine(Locate(string.Empty, true));
	}

	public IEnumerator Locate() {
		yield return StartCoroutine(Locate(string.Empty, true));
	}

	public IEnumerator Locate(string useCountryCode) {
		yield return StartCoroutine(Locate(useCountryCode, false));
	}
	
	public IEnumerator Locate(string useCountryCode, bool loadSavedData) {
		Debug.Log("Locate: "+ ((string.IsNullOrEmpty(countryCode))?"Current Location":countryCode) +", "+ ((loadSavedData)?"allowed to load saved location":"ignoring saved data"));
		statusMessage = "Locating...";
		countryCode = useCountryCode;
		countryName = string.Empty;
		continentName = string.Empty;
		flagTexture = null;
		statusMessage = string.Empty;
		done = false;
		success = false;

		if (!string.IsNullOrEmpty(countryCode)) {
			// UK is mapped to GB so that both resolve to the same entry.
			if (countryCode == "UK") {
				countryCode = "GB";
			}
			int cid = countryData.GetCountryID(countryCode);
			if (cid >= 0) {
				lng = countryData.countryInfo[cid].lng;
				lat = countryData.countryInfo[cid].lat;
			}
		}
		// The lookup block is skipped only when saved data is allowed, a saved code exists and a
		// code was passed; the saved code then replaces the passed one. With no code passed, as
		// from LocateNow, a saved code still lands in countryCode, and the checks below query by
		// IP only if it is empty or XX.
		if (!(loadSavedData && LoadSavedCountryCode() && !string.IsNullOrEmpty(useCountryCode))) {
			if (countryCode == string.Empty || countryCode == "XX") {
				yield return StartCoroutine(GetCountryCodeViaIP());
			}
			if (countryCode == string.Empty || countryCode == "XX") {
				statusMessage = "Could not determine Location";
				countryCode = "XX";
				// This write happens whether or not saveCountryCode is set, because that flag only
				// gates reading.
				PlayerPrefs.SetString("CountryCode", countryCode);
			}
		}
		success = LoadData(countryCode);
		done = true;
		Debug.Log("CountryDetection.Locate: "+ ((success)?"Located!":"Could not locate.") +" - "+ countryCode+", "+countryName+", "+continentName);
		if (success) {
			PlayerPrefs.SetString("CountryCode", countryCode);
		}
	}

	public bool LoadSavedCountryCode() {
		if (saveCountryCode) {
			if (PlayerPrefs.HasKey("CountryCode")) {
				countryCode = PlayerPrefs.GetString("CountryCode");
				return true;
			}
		}
		return false;
	}

	public bool LoadData(string useCountryCode) {
		countryCode = useCountryCode;
		continentName = countryData.GetContinentName(useCountryCode);
		countryName = countryData.GetCountryName(useCountryCode);
		// Success needs both names found and a real code, so XX always fails.
		if (continentName != string.Empty && countryName != string.Empty && countryCode != string.Empty && countryCode != "XX") {
			return true;
		}
		return false;
	}

	public IEnumerator GetCountryCodeViaIP() {
		string url = "http://www.geoplugin.net/json.gp";

		WWW www = new WWW(url);
		float startTime = Time.time;
		while (!www.isDone) {
			// Polls every 0.2 seconds and gives up on an error or after 8 seconds; isDone then
			// stays false and the code becomes XX.
			if (www.error != null || Time.time - startTime > 8.0f) { // timeout after 8 secnds
				break;
			}
			yield return new WaitForSeconds(0.2f);
		}
		if (www.error != null) {
			Debug.Log(www.error);
		}
		if (www.isDone && www.error == null && www.text != null) {
			// Skips the 11 characters of the key plus the closing quote, colon and opening quote,
			// then takes two characters, so "countryCode":"DE" yields DE.
			countryCode = www.text.Substring(www.text.IndexOf("countryCode") + 11 + 3, 2);
			Debug.Log("CountryCode from IP: "+ countryCode);

			int lpos = www.text.IndexOf("longitude") + 9+3;
			// Ends one character before the comma to drop the closing quote; a value that can't be
			// parsed leaves 0.
			int llen = www.text.IndexOf(',', lpos) - 1;
			if (!Single.TryParse(www.text.Substring(lpos, llen - lpos), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out lng)) {
				lng = 0;
			}
			lpos = www.text.IndexOf("latitude") + 8+3;
			llen = www.text.IndexOf(',', lpos) - 1;
			string latTxt = www.text.Substring(lpos, llen - lpos);
			if (!Single.TryParse(latTxt, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out lat)) {
				lat = 0;
			}
		} else {
			countryCode = "XX";
		}
	}
}
