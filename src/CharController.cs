/*
 * Shows a character's name in a Text and plays an animator state named from the current scene and
 * a parameter.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharController : MonoBehaviour
{
    public Text displayName;
    public Animator animator;

    private void Awake()
    {
    }

    private void Update()
    {
    }

    public void SetDisplayName(string name)
    {
        displayName.text = name;
    }

    public void SetCharParam(string param)
    {
        // Null or empty parameters play nothing; otherwise scene Park with param Happy plays "Base
        // Layer.Park_Happy".
        if (param != null && param != "")
        {
            Debug.Log("Base Layer." + this.gameObject.scene.name + "_" + param);
            animator.Play("Base Layer." + this.gameObject.scene.name + "_" + param);
        }
    }
}
