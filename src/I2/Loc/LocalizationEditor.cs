using UnityEngine;
using System;
using System.Xml.Serialization;

namespace I2.Loc
{
#pragma warning disable
	public static class ScriptTerms
	{
		public static class Manual
		{
			/// <summary>
			/// Each value joins the enclosing class name and the constant name with a slash, as in
			/// Manual/ModulePrefix.
			/// </summary>
			public const string ModulePrefix = "Manual/ModulePrefix";
		}

		public static class Modules
		{
			public const string Module01_BlinkingButtons = "Modules/Module01_BlinkingButtons";
			public const string Module02_5LetterCode = "Modules/Module02_5LetterCode";
			public const string Module03_Pizza = "Modules/Module03_Pizza";
			public const string Module04_4RotatingDiscs = "Modules/Module04_4RotatingDiscs";
			public const string Module06_Trap = "Modules/Module06_Trap";
			public const string Module05_15ButtonsAndLight = "Modules/Module05_15ButtonsAndLight";
			public const string Module07_Wires = "Modules/Module07_Wires";
			public const string Module08_ElectricLocks = "Modules/Module08_ElectricLocks";
			public const string Module09_TrippleSafe = "Modules/Module09_TrippleSafe";
			public const string Module10_24Dots = "Modules/Module10_24Dots";
			public const string Module11_3Dials = "Modules/Module11_3Dials";
			public const string Module12_MusicalSymbols = "Modules/Module12_MusicalSymbols";
		}

		public static class Settings 
		{
			public const string NativeLanguageName  = "Settings/NativeLanguageName";	// Name of the Language in its same language (i.e. "Español", "Deutch", ...)
		}
	}

	public interface ILocalizationParamsManager
	{
		string GetParameterValue(string Param);
	}

	public interface IResourceManager_Bundles
	{
		UnityEngine.Object LoadFromBundle(string path, Type assetType);
	}

	#region Attributes

	public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms };

	public enum eLanguageDataFlags
	{
		/// <summary>
		/// The values are separate bits, so a value of 3 would hold DISABLED and KEEP_LOADED
		/// together.
		/// </summary>
		DISABLED		= 1,
		KEEP_LOADED		= 2,
		NOT_LOADED		= 4,
	}
	public enum ePluralType
	{
		/// <summary>
		/// The implicit values run from Zero = 0 to Plural = 5.
		/// </summary>
		Zero, One, Two, Few, Many, Plural
	}
	/// <summary>
	/// Stored as a byte; Normal is 0x01 rather than zero, so 0x03 marks both flags.
	/// </summary>
	[Flags]
	public enum TranslationFlag : byte
	{
		Normal				= 0x01,
		AutoTranslated		= 0x02,
	}
	#endregion	
#pragma warning restore
}
