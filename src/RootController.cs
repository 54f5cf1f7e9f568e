using UnityEngine;

/// <summary>
/// Gives the game's managers to each other; all of them sit on this object.
/// </summary>
public class RootController : MonoBehaviour
{
    [HideInInspector]
    public SaveDataHelper saveDataHelper;
    [HideInInspector]
    public SceneLoader sceneLoader;
    [HideInInspector]
    public SceneBuilder sceneBuilder;

    void Awake()
    {
        saveDataHelper = GetComponent<SaveDataHelper>();
        sceneLoader = GetComponent<SceneLoader>();
        sceneBuilder = GetComponent<SceneBuilder>();
    }
}
