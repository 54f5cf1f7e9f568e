/// <summary>
/// Shared compile-time constants read by other classes: bracketed text tokens, two integer
/// thresholds, friend avatar and name keys, scene names, a UI error message, an animator trigger
/// name and a default BGM key.
/// </summary>
public class Constants
{
    public const string REPLACED_NAME_WORD = "[namaplayer]";
    public const string REPLACED_SCHOOL_NAME_WORD = "[namasekolah]";

    public const int IN_RELATIONSHIP_VALUE = 2;
    public const int IN_LOVE_VALUE = 7;

    public const string IN_LOVE_FLAG = "Interest";

    public const string PERSON_INTEREST_PARSE_NAME = "Gebetan";
    public const string PERSON_INTEREST_DEFAULT_EXPRESSION = "Normal";

    public const string BEST_FEMALE_FRIEND_AVATAR = "Sohib";
    public const string BEST_FEMALE_FRIEND_NAME = "Sohib";

    /// <summary>
    /// The male friend reuses the female friend's avatar key; only the display name differs.
    /// </summary>
    public const string BEST_MALE_FRIEND_AVATAR = "Sohib";
    public const string BEST_MALE_FRIEND_NAME = "Kanca";

    public const string stateMainMenu_sceneName = "UI_MainMenu";

    public const string STATE_REGISTER_NAME = "UI_Register";

    public const string ERROR_INPUTNAME_MESSAGE = "Nama Tidak Boleh Kosong!";

    public const string CG_IDLE_TRIGGER_NAME = "Reset";

    public const string SELF_NAME = "Self";

    public const string DEFAULT_BGM = "6";
}
