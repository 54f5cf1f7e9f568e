/*
 * Pairs a Unity GameObject reference with a text string.
 */
using System;
using UnityEngine;

/// <summary>
/// Lets Unity serialize the pair and show it in the Inspector.
/// </summary>
[Serializable]
public struct GOWrap
{
    public GameObject go;
    public string txt;
}
