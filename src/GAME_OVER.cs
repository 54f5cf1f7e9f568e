/// <summary>
/// Lists outcome values; NO is 0, the default of an unset field.
/// </summary>
public enum GAME_OVER
{
    NO,
    MIN_MOD,
    MAX_MOD,
    MIN_KES,
    MAX_KES,
    MIN_MON,
    MAX_MON,
    MIN_SOC,
    MAX_SOC,
    LOW_AKA,
    ENDING,
    TINGGAL_KELAS

}
