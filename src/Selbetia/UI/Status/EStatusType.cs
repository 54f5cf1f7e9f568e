namespace Selbetia.UI.Status
{
    /// <summary>
    /// The five stats; a value is the index of that stat in SaveData.Stats.
    /// </summary>
    public enum EStatusType
    {
        Aka = 0,
        Kes = 1,
        Mod = 2,
        Mon = 3,
        Soc = 4
    }
}
