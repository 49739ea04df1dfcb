using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data Value Object for storing manual info
/// </summary>
public class ManualDataVO 
{
    /// <summary>
    /// File name on the server
    /// </summary>
    public string FileName { get; set; }

    /// <summary>
    /// Short name for example "en" or "ru"
    /// </summary>
    public string ShortName { get; set; }

    /// <summary>
    /// Version from server
    /// </summary>
    public int CurrentVersion { get; set; }
    
    /// <summary>
    /// 1 - 'Default' type of manual
    /// 2 - Automatically translated manual type
    /// </summary>
    public int ManualType { get; set; }

    /// <summary>
    /// 1 - 'Machine' translated manual
    /// 2 - Human translated manual
    /// </summary>
    public int TranslationType { get; set; }

    /// <summary>
    /// Starts empty rather than null; the setter below never stores an empty value.
    /// </summary>
    private string _languageCode = string.Empty;
    /// <summary>
    /// Langage code for on the server for example "RU" or "EN"
    /// </summary>
    public string LanguageCode 
    {
        get
        {
            return _languageCode;
        }
        set
        {
            // A null value passes this check and fails in ToLower; an empty value is stored as
            // "unknown", anything else in lower case.
            if (value != string.Empty)
                _languageCode = value.ToLower();
            else
                _languageCode = "unknown";
        }
    }

    /// <summary>
    /// Path to download file from server
    /// </summary>
    public string FileDownloadPath { get; set; }
}

/// <summary>
/// High level VO class that holds list of <see cref="ManualDataVO"/>
/// </summary>
public class AvailableManualsVO
{
    /// <summary>
    /// List of available manuals received from server
    /// </summary>
    public List<ManualDataVO> data { get; set; }
}
