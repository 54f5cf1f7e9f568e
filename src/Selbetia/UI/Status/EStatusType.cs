namespace Selbetia.UI.Status
{
    /// <summary>
    /// The five stats; a value is the index of that stat in SaveData.Stats. Aoi, Ki, Mo and Shi are
    /// other names for Mod, Kes, Mon and Soc.
    /// </summary>
    public enum EStatusType
    {
        Aka = 0,
        Kes = 1,
        Mod = 2,
        Mon = 3,
        Soc = 4,

        Aoi = Mod,
        Ki = Kes,
        Mo = Mon,
        Shi = Soc
    }
}
