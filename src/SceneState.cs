/// <summary>
/// States of a scene handle in SceneLoader.
/// </summary>
public enum SceneState
{
    Unloaded,
    Loading,
    Loaded,
    Active,
    Disabled,
    Unloading
}
