/*
 * Relays a parameterless public call to the serialized InGameMenuController's
 * NextSemesterAnimFinished method, so the field must be assigned.
 */
using Selbetia;
using UnityEngine;

public class NextSemesterMenuListener : MonoBehaviour
{
    [SerializeField]
    protected InGameMenuController _controller;

    public void NextSemesterShift()
    {
        _controller.NextSemesterAnimFinished();
    }
}
