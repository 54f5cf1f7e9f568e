/*
 * Tracks up to ten additively loaded scenes by build index, each in a slot of a fixed handle
 * array, and moves each through loading, loaded with its root hidden, active with its root shown,
 * unloading and removal. LoadScene, ActivateScene and UnloadScene turn a scene path into a build
 * index, then either create a handle with an async load or only record the wanted state in
 * nextState. Each frame Update runs the matching SwitchToState method for any handle whose state
 * differs from nextState. Every one of those methods waits until the handle's current async
 * operation is done, so requests made mid-load are held until it finishes. The coroutines run a
 * second state machine over the same array, driven by state alone.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// Fixed capacity of ten slots, where a null entry is a free slot. When no slot is free, a new
    /// load request is dropped without error.
    /// </summary>
    private SceneLoaderHandle[] sceneLoaderHandles = new SceneLoaderHandle[10];

    #region Unity Methods
    void Start()
    {
        
    }

    void Update()
    {
        // Drives every pending state change once per frame. Without it, requests would only set
        // nextState and nothing would happen.
        UpdateLoading();
    }

    void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable, so the handlers are not left on the
        // static event after this component is disabled.
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneUnloaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded -= OnSceneUnloaded;
    }
    #endregion

    #region Public Methods
    public void LoadScene(string sceneName)
    {
        // The argument is a scene path as listed in the build settings; an unknown path gives -1,
        // which has no scene to load.
        int buildIndex = SceneUtility.GetBuildIndexByScenePath(sceneName);
        if (buildIndex < 0)
            return;
        LoadScene(buildIndex);
    }

    public void UnloadScene(string sceneName)
    {
        int buildIndex = SceneUtility.GetBuildIndexByScenePath(sceneName);
        // Only records the request. The scene leaves memory over later Update passes, through
        // SwitchToStateUnloading and then SwitchToStateUnloaded.
        UnloadScene(buildIndex);
    }

    public void ActivateScene(string sceneName)
    {
        int buildIndex = SceneUtility.GetBuildIndexByScenePath(sceneName);
        // Does nothing for a scene without a handle, so LoadScene must come first. Its load may
        // still be running, since the switch waits for it.
        ActivateScene(buildIndex);
    }
    #endregion

    #region Coroutines
    /// <summary>
    /// Polls each frame until the handle found at the start reaches Loaded, Active or Disabled,
    /// then marks it Active and shows the scene's first root object. The slot index is read only
    /// once.
    /// </summary>
    private IEnumerator ActivateSceneAsync(int buildIndex)
    {
        int index = SceneLoaderHandle.GetHandleIndex(sceneLoaderHandles, buildIndex);
        if (index > -1)
        {
            yield return new WaitUntil(() => ActivateSceneInternal(index));
            sceneLoaderHandles[index].state = SceneState.Active;
            GameObject root = SceneManager.GetSceneByBuildIndex(sceneLoaderHandles[index].buildIndex).GetRootGameObjects()[0];
            root.SetActive(true);
        }
        
    }

    private bool ActivateSceneInternal(int handleIndex)
    {
        bool loaded = SceneState.Loaded == sceneLoaderHandles[handleIndex].state;
        bool active = SceneState.Active == sceneLoaderHandles[handleIndex].state;
        bool disabled = SceneState.Disabled == sceneLoaderHandles[handleIndex].state;
        return loaded || active || disabled;
    }

    /// <summary>
    /// Starts an additive load in a free slot and reports whether one was found, so WaitUntil
    /// callers retry every frame until a slot frees up. Unlike LoadScene(int), it does not assign
    /// nextState.
    /// </summary>
    private bool LoadSceneInternal(int buildIndex)
    {
        int handleIndex = SceneLoaderHandle.GetFreeHandle(sceneLoaderHandles);
        if (handleIndex > -1)
        {
            SceneLoaderHandle slh = new SceneLoaderHandle();
            slh.buildIndex = buildIndex;
            slh.state = SceneState.Loading;
            slh.asyncOp = SceneManager.LoadSceneAsync(buildIndex, LoadSceneMode.Additive);
            slh.asyncOp.allowSceneActivation = true;

            // Save new handle.
            sceneLoaderHandles[handleIndex] = slh;
            return true;
        }
        return false;
    }

    /// <summary>
    /// With no handle, it retries until a slot is free. A Disabled or Active scene is set back to
    /// Loaded, and an Unloading one is waited on until its slot is cleared, then loaded anew.
    /// Loading or Loaded handles are left as they are.
    /// </summary>
    private IEnumerator LoadSceneAsync(int buildIndex)
    {
        int index = SceneLoaderHandle.GetHandleIndex(sceneLoaderHandles, buildIndex);
        if (index < 0)
        {
            yield return new WaitUntil(() => LoadSceneInternal(buildIndex));
        }
        else
        {
            SceneLoaderHandle slh = sceneLoaderHandles[index];
            switch (slh.state)
            {
                case SceneState.Disabled:
                    slh.state = SceneState.Loaded;
                    yield break;
                case SceneState.Active:
                    slh.state = SceneState.Loaded;
                    yield break;
                case SceneState.Unloading:
                    yield return new WaitUntil(() => SceneLoaderHandle.GetHandleIndex(sceneLoaderHandles, buildIndex) < 0);
                    yield return new WaitUntil(() => LoadSceneInternal(buildIndex));
                    yield break;
            }
        }
    }

    /// <summary>
    /// Waits for any load in progress to finish, then marks a Loaded or Active scene Disabled.
    /// LoadingProcess turns that state into a real unload on its next pass.
    /// </summary>
    private IEnumerator UnloadSceneAsync(int buildIndex)
    {
        int index = SceneLoaderHandle.GetHandleIndex(sceneLoaderHandles, buildIndex);
        if (index > -1)
        {
            yield return new WaitWhile(() => SceneState.Loading == sceneLoaderHandles[index].state);
            switch (sceneLoaderHandles[index].state)
            {
                case SceneState.Loaded:
                case SceneState.Active:
                    sceneLoaderHandles[index].state = SceneState.Disabled;
                    break;
            }
        }
    }

    /// <summary>
    /// Endless loop that runs once per frame at the end of the frame. A finished load becomes
    /// Loaded, a Disabled scene hides its first root and starts an async unload, and a finished
    /// unload frees its slot.
    /// </summary>
    private IEnumerator LoadingProcess()
    {
        while (true)
        {
            int count = sceneLoaderHandles.Count();
            for (int i = 0; i < count; ++i)
            {
                if (null == sceneLoaderHandles[i])
                    continue;

                switch (sceneLoaderHandles[i].state)
                {
                    case SceneState.Loading:
                        if (sceneLoaderHandles[i].asyncOp.isDone)
                        {
                            // finished loading
                            sceneLoaderHandles[i].state = SceneState.Loaded;
                        }
                        break;

                    case SceneState.Disabled:
                        // Disable root GO.
                        GameObject root = SceneManager.GetSceneByBuildIndex(sceneLoaderHandles[i].buildIndex).GetRootGameObjects()[0];
                        root.SetActive(false);

                        // start unload process.
                        sceneLoaderHandles[i].asyncOp = SceneManager.UnloadSceneAsync(sceneLoaderHandles[i].buildIndex);
                        sceneLoaderHandles[i].asyncOp.allowSceneActivation = true;
                        sceneLoaderHandles[i].state = SceneState.Unloading;
                        break;

                    case SceneState.Unloading:
                        if (sceneLoaderHandles[i].asyncOp.isDone)
                        {
                            // finished unloading
                            sceneLoaderHandles[i] = null;
                        }
                        break;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }
    #endregion

    #region Public Mrthods
    /// <summary>
    /// Checks only occupied slots and returns at the first match. For example, passing
    /// SceneState.Loading tells whether any load is still running.
    /// </summary>
    public bool IsAnySceneInState(SceneState state)
    {
        int count = sceneLoaderHandles.Count();
        for (int i = 0; i < count; ++i)
        {
            if (null == sceneLoaderHandles[i])
                continue;

            if (state == sceneLoaderHandles[i].state)
            return true;
        }
        return false;
    }

    public bool IsSceneLoaded(string sceneName)
    {
        int buildIndex = SceneUtility.GetBuildIndexByScenePath(sceneName);

        int index = SceneLoaderHandle.GetHandleIndex(sceneLoaderHandles, buildIndex);
        if (index > -1)
        {
            // Disabled counts as loaded because the scene stays in memory with its root hidden.
            // Loading and Unloading count as not loaded.
            return sceneLoaderHandles[index].state == SceneState.Active ||
                sceneLoaderHandles[index].state == SceneState.Loaded ||
                sceneLoaderHandles[index].state == SceneState.Disabled;
        }
        return false;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// A new handle starts Loading with nextState Loaded, so Update hides the scene's first root
    /// once the load is done. It stays hidden until ActivateScene is called.
    /// </summary>
    private void LoadScene(int buildIndex)
    {
        int handleIndex = SceneLoaderHandle.GetHandleIndex(sceneLoaderHandles, buildIndex);
        // For an Active, Loaded, Disabled or Unloading handle, nextState Loading sends Update to
        // SwitchToStateLoading. That method settles the handle according to its present state.
        if (handleIndex > -1)
        {
            // Handle in use. Refresh state; a handle still loading goes on to Loaded.
            sceneLoaderHandles[handleIndex].nextState = sceneLoaderHandles[handleIndex].state == SceneState.Loading ? SceneState.Loaded : SceneState.Loading;
            return;
        }

        // No handle yet, so take a free slot. With all ten taken, nothing is loaded.
        handleIndex = SceneLoaderHandle.GetFreeHandle(sceneLoaderHandles);
        if (handleIndex > -1)
        {
            SceneLoaderHandle slh = new SceneLoaderHandle();
            slh.buildIndex = buildIndex;
            slh.state = SceneState.Loading;
            slh.nextState = SceneState.Loaded;
            slh.asyncOp = SceneManager.LoadSceneAsync(buildIndex, LoadSceneMode.Additive);
            // Must be true: with false, the operation stalls before completing, isDone never
            // becomes true, and every state switch would wait forever.
            slh.asyncOp.allowSceneActivation = true;

            // Save new handle.
            sceneLoaderHandles[handleIndex] = slh;
        }
    }

    /// <summary>
    /// Only a scene that already has a handle is affected. Any other call does nothing.
    /// </summary>
    private void UnloadScene(int buildIndex)
    {
        int handleIndex = SceneLoaderHandle.GetHandleIndex(sceneLoaderHandles, buildIndex);
        if (handleIndex > -1)
        {
            // Handle in use. Refresh state; a handle already unloading goes on to Unloaded.
            sceneLoaderHandles[handleIndex].nextState = sceneLoaderHandles[handleIndex].state == SceneState.Unloading ? SceneState.Unloaded : SceneState.Unloading;
        }
    }

    private void ActivateScene(int buildIndex)
    {
        int handleIndex = SceneLoaderHandle.GetHandleIndex(sceneLoaderHandles, buildIndex);
        if (handleIndex > -1)
        {
            // Handle in use. Refresh state.
            sceneLoaderHandles[handleIndex].nextState = SceneState.Active;
        }
    }

    /// <summary>
    /// Settled handles cost one comparison per frame. A switch method leaves the state unchanged
    /// until its async operation is done, so the same handle is retried on later frames.
    /// </summary>
    private void UpdateLoading()
    {
        int count = sceneLoaderHandles.Count();
        for (int i = 0; i < count; ++i)
        {
            // Ignore not in use handles.
            if (null == sceneLoaderHandles[i])
                continue;

            // Ignore handles not in need of state change.
            if (sceneLoaderHandles[i].state == sceneLoaderHandles[i].nextState)
                continue;

            // Handle in use, and state change needed. Refresh state.
            SwitchToNextState(ref sceneLoaderHandles[i]);
        }
    }
    #endregion

    #region State Changing
    /// <summary>
    /// Switch to the new state using handle.nextState.
    /// </summary>
    /// <param name="slh"></param>
    private void SwitchToNextState(ref SceneLoaderHandle slh)
    {
        // Dispatches on the requested state. Each target method checks the async operation and the
        // current state itself.
        switch (slh.nextState)
        {
            case SceneState.Loading:
                SwitchToStateLoading(ref slh);
                break;
            case SceneState.Loaded:
                SwitchToStateLoaded(ref slh);
                break;
            case SceneState.Active:
                SwitchToStateActive(ref slh);
                break;
            case SceneState.Disabled:
                SwitchToStateDisabled(ref slh);
                break;
            case SceneState.Unloading:
                SwitchToStateUnloading(ref slh);
                break;
            case SceneState.Unloaded:
                SwitchToStateUnloaded(ref slh);
                break;
        }
    }

    #region Event Sub
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        
    }

    private void OnSceneUnloaded(Scene scene, LoadSceneMode mode)
    {

    }
    #endregion
    #region State Switch
    /// <summary>
    /// Once the current operation is done, Active stays Active and Loaded or Disabled becomes
    /// Loaded with the root hidden. Unloading finishes the unload and then starts a fresh load.
    /// </summary>
    private void SwitchToStateLoading(ref SceneLoaderHandle slh)
    {
        if (slh.asyncOp.isDone)
        {
            switch (slh.state)
            {
                case SceneState.Active:
                    SwitchToStateActive(ref slh);
                    break;
                case SceneState.Loaded:
                case SceneState.Disabled:
                    SwitchToStateLoaded(ref slh);
                    break;
                case SceneState.Unloading:
                    // Copied first because slh refers to the array slot, which
                    // SwitchToStateUnloaded sets to null.
                    int buildIndex = slh.buildIndex;
                    SwitchToStateUnloaded(ref slh);
                    LoadScene(buildIndex);
                    break;
            }
        }
    }

    /// <summary>
    /// Only the first root object is deactivated, and other roots keep their active state. Setting
    /// nextState equal to state stops further switches for this handle.
    /// </summary>
    private void SwitchToStateLoaded(ref SceneLoaderHandle slh)
    {
        if (slh.asyncOp.isDone)
        {
            slh.state = SceneState.Loaded;
            slh.nextState = SceneState.Loaded;

            GameObject root = SceneManager.GetSceneByBuildIndex(slh.buildIndex).GetRootGameObjects()[0];
            root.SetActive(false);
        }
    }

    private void SwitchToStateActive(ref SceneLoaderHandle slh)
    {
        if (slh.asyncOp.isDone)
        {
            // Activating a scene that is mid-unload: finish the unload, reload the scene, then
            // queue activation on the new handle. That handle becomes Active once its load is
            // done.
            if (slh.state == SceneState.Unloading)
            {
                int buildIndex = slh.buildIndex;
                SwitchToStateUnloaded(ref slh);
                LoadScene(buildIndex);
                ActivateScene(buildIndex);
            }
            else
            {
                slh.state = SceneState.Active;
                slh.nextState = SceneState.Active;

                GameObject root = SceneManager.GetSceneByBuildIndex(slh.buildIndex).GetRootGameObjects()[0];
                root.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Like Loaded, the scene stays in memory with its first root hidden, but under a separate
    /// state.
    /// </summary>
    private void SwitchToStateDisabled(ref SceneLoaderHandle slh)
    {
        if (slh.asyncOp.isDone)
        {
            slh.state = SceneState.Disabled;
            slh.nextState = SceneState.Disabled;

            GameObject root = SceneManager.GetSceneByBuildIndex(slh.buildIndex).GetRootGameObjects()[0];
            root.SetActive(false);
        }
    }

    private void SwitchToStateUnloading(ref SceneLoaderHandle slh)
    {
        // Waits for the load to finish before unloading. The load operation is then replaced by
        // the unload operation, and nextState Unloaded makes later Update passes poll it through
        // SwitchToStateUnloaded.
        if (slh.asyncOp.isDone)
        {
            slh.state = SceneState.Unloading;
            slh.nextState = SceneState.Unloaded;

            GameObject root = SceneManager.GetSceneByBuildIndex(slh.buildIndex).GetRootGameObjects()[0];
            root.SetActive(false);

            slh.asyncOp = SceneManager.UnloadSceneAsync(slh.buildIndex);
            slh.asyncOp.allowSceneActivation = true;
        }
    }

    /// <summary>
    /// Looks the slot up again by build index and clears it, which ends the handle and frees the
    /// slot. When reached after SwitchToStateUnloading, isDone refers to the unload operation.
    /// </summary>
    private void SwitchToStateUnloaded(ref SceneLoaderHandle slh)
    {
        if (slh.asyncOp.isDone)
        {
            int i = SceneLoaderHandle.GetHandleIndex(sceneLoaderHandles, slh.buildIndex);
            if (i > -1)
                sceneLoaderHandles[i] = null;
        }
    }
    #endregion
    #endregion
}
