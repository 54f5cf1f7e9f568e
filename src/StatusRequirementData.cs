/*
 * Serializable record pairing one status type with a min-max range and two further settings.
 */
using Selbetia.UI.Status;
using UnityEngine;

[System.Serializable]
public class StatusRequirementData
{
    public EStatusType StatusType;
    public Vector2Int MinMaxValue;
    public bool GameOverWhenOverMax;
    public int NewSemesterMinValue;
}
