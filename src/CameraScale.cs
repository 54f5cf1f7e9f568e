/*
 * Sizes an orthographic camera in Awake and on every rect resize, so screens narrower than the
 * reference aspect keep the same visible width.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CameraScale : UIBehaviour
{
    public Camera cam;

    float defaultSize = 9.6f;
    float defaultAspect = 0.5625f;

    protected override void Awake()
    {
        SetSize();
    }

    void SetSize()
    {
        if (cam.aspect < defaultAspect)
        {
            // Example: aspect 0.5 gives 0.5625 / 0.5 * 9.6 = 10.8.
            cam.orthographicSize = (defaultAspect / cam.aspect) * defaultSize;
        }
        else
        {
            cam.orthographicSize = defaultSize;
        }
    }

    protected override void OnRectTransformDimensionsChange()
    {
        SetSize();
    }
}
