using UnityEngine;

/// <summary>
/// Very simple object for storing variables about one venue. Sets the key for localization and buildes the image file name by it.
/// Be carefull when changing the VenueName - the i2 key for description is constructed from it as well as the image name for winning.
/// </summary>
public class Venue{
    public string VenueName { get; private set; }
    public TimeDifficulty VenueDifficulty { get; private set; }
    public int MinStartCivilians { get; private set; }
    public int MaxStartCivilians { get; private set; }
    public bool EvacuationAllowed { get; private set; }
    public int AverageEvacuationRate { get; private set; }
    public int MinEndCivilians { get; private set; }
    public string VenueStartingDescriptionKey { get; private set; }
    public string LoseImageName { get; private set; }

    public Venue(string _veName, TimeDifficulty _veDifficulty, int _minStartCiv, int _maxStartCiv, 
                 bool _evacAllowed, int _evacRate, int _minEndCiv, string _loseImageName)
    {
        VenueName=_veName;
        VenueDifficulty=_veDifficulty;
        MinStartCivilians=_minStartCiv;
        MaxStartCivilians=_maxStartCiv;
        EvacuationAllowed=_evacAllowed;
        AverageEvacuationRate=_evacRate;
        MinEndCivilians=_minEndCiv;
        // For example "SMALL_MALL" gives the key "StartingStory/VENUE_SMALL_MALL_DESCRIPTION".
        VenueStartingDescriptionKey = "StartingStory/VENUE_"+_veName+"_DESCRIPTION";
        LoseImageName=_loseImageName;
    }
}
