/*
 * Static queries over a parsed manual list. GetBestManual and ManualsForCurrentPlatform use manual
 * type 1, or type 2 when the app reports five or more input sources, and filter by it. The
 * language-only methods ignore the type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using I2.Loc;

public static class ManualVersionHelper
{
	/// <summary>
	/// Tries the lowercased current localization code, with pt-br mapped to pt, and then English,
	/// each with the matching manual type. With no data or no match it returns a built-in English
	/// type 1 entry, so the result is never null. For example, pt-BR with six input sources looks
	/// for code pt with type 2.
	/// </summary>
	public static ManualDataVO GetBestManual(AvailableManualsVO manualsData)
	{
		ManualDataVO ret = null;
		if (manualsData != null && manualsData.data != null) {
			int manualType = 1;
			if (AppModel.Instance.NoOfInputSources() >= 5) {
				manualType = 2;
			}
			string langISO = LocalizationManager.CurrentLanguageCode.ToLower();
			if (langISO == "pt-br") langISO = "pt";
			ret = manualsData.data.FirstOrDefault(m => m.LanguageCode == langISO && m.ManualType == manualType);
			if (ret == null) {
				ret = manualsData.data.FirstOrDefault(m => m.LanguageCode == "en" && m.ManualType == manualType);
			}
		}

		if (ret == null) {
			ret = new ManualDataVO {
				FileName = "Them Bombs - Manual (EN 1.0)",
				ShortName = "EN 1.0",
				CurrentVersion = 1,
				ManualType = 1,
				TranslationType = 1,
				LanguageCode = "en",
				FileDownloadPath = "https://manuals.example/manual"
			};
		}

		return ret;
	}


	public static List<ManualDataVO> ManualsForCurrentPlatform(AvailableManualsVO manualsData)
	{
		var ret = new List<ManualDataVO>();
		if (manualsData != null && manualsData.data != null) {
			int manualType = 1;
			if (AppModel.Instance.NoOfInputSources() >= 5) {
				manualType = 2;
			}
			ret.AddRange(manualsData.data.FindAll(m => m.ManualType == manualType));
		}
		return ret;
	}

	/// <summary>
	/// Matches on the system language's two-letter code, regardless of manual type.
	/// </summary>
	public static bool IsNativeManualAvailable(AvailableManualsVO manualsData)
	{
		if (manualsData != null && manualsData.data != null) {
			string lang2LetterIso = LanguageHelper.Get2LetterISOCodeFromSystemLanguage();
			ManualDataVO nativeVO = manualsData.data.FirstOrDefault(m => m.LanguageCode == lang2LetterIso);
			if (nativeVO != null) {
				return true;
			}
			return false;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Distinct language codes become culture display names, which are sorted by name, not by code.
	/// </summary>
	public static List<string> AvailableManualLanguagesNames(AvailableManualsVO manualsData, bool nativeNames = false)
	{
		var returnList = new List<string>();
		if (manualsData != null && manualsData.data != null) {
			var rawCodesList = new List<string>();
			foreach (var item in manualsData.data) {
				if (!rawCodesList.Contains(item.LanguageCode)) {
					rawCodesList.Add(item.LanguageCode);
				}
			}
			foreach (var item in rawCodesList) {
				var culture = new System.Globalization.CultureInfo(item);
				if (nativeNames) {
					returnList.Add(culture.NativeName);
				} else {
					returnList.Add(culture.EnglishName);
				}
			}
		}
		returnList.Sort();
		return returnList;
	}

	/// <summary>
	/// Returns distinct codes in alphabetical order, or an empty list when there is no data.
	/// </summary>
	public static List<string> AvailableManualLanguageISOCodes(AvailableManualsVO manualsData)
	{
		var returnList = new List<string>();
		if (manualsData != null && manualsData.data != null) {
			foreach (var item in manualsData.data) {
				if (!returnList.Contains(item.LanguageCode)) {
					returnList.Add(item.LanguageCode);
				}
			}
		}
		returnList.Sort();
		return returnList;
	}
}
