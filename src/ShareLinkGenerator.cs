/*
 * Builds share links for a result article. The article URL is a fixed prefix, then the escaped
 * player name, then a "-saves-N-people-suffix" tail using savedOrKilledCivilians. The Facebook,
 * Twitter and mailto links each wrap that URL. Twitter and email also use a headline from
 * SubjectRaw, whose wording is chosen by count thresholds.
 */
using UnityEngine;

public class ShareLinkGenerator {

    const string _articleURLPrefix = "https://game-news.example/daily-dramas/";

    readonly string _rawPlayerName;

    readonly string _articleSuffix;

    public ShareLinkGenerator(string playerName, string articleSuffix){

        // Only the empty string gets the default; null passes this test and is stored as is.
        if (playerName != string.Empty) {
            _rawPlayerName = playerName;
        } else {
            _rawPlayerName = "Unlikely hero";
        }

        _articleSuffix = articleSuffix;
    }

    public string MainArticleURL(){

        // The name is escaped twice: a space becomes '+' in the first pass, and that '+' is then
        // percent-encoded in the second.
        return _articleURLPrefix
        + EscapeURLForMail(WWW.EscapeURL(_rawPlayerName))
        + string.Format("-saves-{0}-people-{1}",
                                                AppState.Instance.savedOrKilledCivilians,
                                                _articleSuffix);
    }

    public string FacebookShareURL(){

        return "https://www.facebook.com/sharer/sharer.php?u=" + MainArticleURL();
    }

    public string TwitterShareURL(){

        return "https://twitter.com/intent/tweet?text=" 
        + EscapeURLForMail(SubjectRaw())
        + "%0A"
        + WWW.EscapeURL("#ThemBombs")
        + "%0A"
        + MainArticleURL();
    }

    string SubjectRaw(){

        // The checks run in rising order and each later match overrides the earlier one. For
        // example, 30 passes the checks for 12 and 24 and ends as "dozens", while 12 or less stays
        // "several".
        string rawSaved = "several";

        if (AppState.Instance.savedOrKilledCivilians > 12){
            rawSaved = "over a dozen";
        }

        if (AppState.Instance.savedOrKilledCivilians > 24){
            rawSaved = "dozens";
        }

        if (AppState.Instance.savedOrKilledCivilians > 200){
            rawSaved = "hundreds";
        }

        if (AppState.Instance.savedOrKilledCivilians > 2000){
            rawSaved = "thousands";
        }

        if (AppState.Instance.savedOrKilledCivilians > 20000){
            rawSaved = "tens of thousands";
        }

        // Hyphens in the suffix become spaces for the readable headline.
        return string.Format(@"BREAKING: Attempted bombing {0} thwarted by an unlikely hero, {1} saved.", _articleSuffix.Replace("-", " "), rawSaved);
    }

    public string EmailShareURL(){

        var subject = EscapeURLForMail(SubjectRaw()); 
        var body = EscapeURLForMail(MainArticleURL());

        return "mailto:?subject=" + subject + "&body=" + body;
    }

    static string EscapeURLForMail(string url){

        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
