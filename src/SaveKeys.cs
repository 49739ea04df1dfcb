/// <summary>
/// Collects string keys for saved settings and progress markers: music volume, language, vsync,
/// cursor mode, input count, manual theme, font size, opened modules and version, player name, and
/// flags for fresh game, tutorial, review and full unlock. Each constant is a compile-time literal,
/// so code that references it never has to retype the key string.
/// </summary>
public static class SaveKeys
{
    public const string MUSIC_VOLUME_KEY = "music_volume";
    public const string SELECTED_LANGUAGE_NAME = "selected_language";
    public const string IS_VSYNC_ENABLED_KEY = "vsync";
    public const string IS_SOFTWARE_CURSOR_ENABLED_KEY = "softwareCursor";
    public const string INPUT_SOURCES_COUNT_KEY = "inputPointsCount";
    public const string EXPERT_MANUAL_THEME = "manualTheme";
    public const string EXPERT_MANUAL_FONT_SIZE = "manualFontSize";
    public const string EXPERT_MANUAL_MODULES_OPENED = "manualModulesOpened";
    public const string EXPERT_MANUAL_LAST_FULL_ASK = "manualModulesOpenedLastAsk";
    public const string EXPERT_MANUAL_VERSION = "manualVersion";
    public const string PLAYER_NAME_KEY = "playerName";
    public const string IS_FRESH_GAME_KEY = "isFresh";
    public const string TUTORIAL_WAS_VIEWED_KEY = "tutorialViewed";
    public const string REVIEW_WAS_GIVEN_KEY = "wasReviewed";
    public const string FULL_UNLOCK_PROPOSED_KEY = "fullProposed";
}
