/*
 * Logs a message each time the RectTransform's dimensions change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DebugScript : UIBehaviour
{
    protected override void OnRectTransformDimensionsChange()
    {
        Debug.Log("call");
    }
}
