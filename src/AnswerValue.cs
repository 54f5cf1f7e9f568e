/// <summary>
/// Groups an answer's text, the next event's ID, and five integer values.
/// </summary>
public struct AnswerValue
{
    public string NextEventID;
    public string Answer;
    public int KES;
    public int MOD;
    public int AKA;
    public int SOC;
    public int MON;
}
