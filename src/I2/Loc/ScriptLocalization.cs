/*
 * Typed accessors for localization terms. No property stores its string: each read asks
 * LocalizationManager.GetTranslation for its key again, so the value follows whatever language is
 * current. The nested classes Manual, Modules and Settings match the category prefix before the
 * slash in each key.
 */
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static class Manual
        {
            /// <summary>
            /// Read this again after a language change instead of keeping the returned string,
            /// because only a fresh get performs a new lookup.
            /// </summary>
            public static string ModulePrefix
            {
                get
                {
                    return LocalizationManager.GetTranslation("Manual/ModulePrefix");
                }
            }
        }

        /// <summary>
        /// One property per puzzle module. Each property name equals the part of its key after
        /// "Modules/", so renaming a term means changing both the key string and the property name
        /// to keep them in step.
        /// </summary>
        public static class Modules
        {
            public static string Module01_BlinkingButtons
            {
                get
                {
                    return LocalizationManager.GetTranslation("Modules/Module01_BlinkingButtons");
                }
            }

            public static string Module02_5LetterCode
            {
                get
                {
                    return LocalizationManager.GetTranslation("Modules/Module02_5LetterCode");
                }
            }

            public static string Module03_Pizza
            {
                get
                {
                    return LocalizationManager.GetTranslation("Modules/Module03_Pizza");
                }
            }

            public static string Module04_4RotatingDiscs
            {
                get
                {
                    return LocalizationManager.GetTranslation("Modules/Module04_4RotatingDiscs");
                }
            }

            /// <summary>
            /// Module06 comes before Module05 here. The order has no effect, since each property is
            /// looked up only by its key.
            /// </summary>
            public static string Module06_Trap
            {
                get
                {
                    return LocalizationManager.GetTranslation("Modules/Module06_Trap");
                }
            }

            public static string Module05_15ButtonsAndLight
            {
                get
                {
                    return LocalizationManager.GetTranslation("Modules/Module05_15ButtonsAndLight");
                }
            }

            public static string Module07_Wires
            {
                get
                {
                    return LocalizationManager.GetTranslation("Modules/Module07_Wires");
                }
            }

            public static string Module08_ElectricLocks
            {
                get
                {
                    return LocalizationManager.GetTranslation("Modules/Module08_ElectricLocks");
                }
            }

            public static string Module09_TrippleSafe
            {
                get
                {
                    return LocalizationManager.GetTranslation("Modules/Module09_TrippleSafe");
                }
            }

            public static string Module10_24Dots
            {
                get
                {
                    return LocalizationManager.GetTranslation("Modules/Module10_24Dots");
                }
            }

            public static string Module11_3Dials
            {
                get
                {
                    return LocalizationManager.GetTranslation("Modules/Module11_3Dials");
                }
            }

            public static string Module12_MusicalSymbols
            {
                get
                {
                    return LocalizationManager.GetTranslation("Modules/Module12_MusicalSymbols");
                }
            }
        }

        public static class Settings
        {
            /// <summary>
            /// Reads its term under the Settings category like the others. What it holds for each
            /// language comes from the term data, not from this code.
            /// </summary>
            public static string NativeLanguageName
            {
                get
                {
                    return LocalizationManager.GetTranslation("Settings/NativeLanguageName");
                }
            }
        }
    }
}
