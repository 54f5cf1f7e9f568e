/*
 * Static helpers manage a fixed-size array of scene handles where a null slot means free. Lookup
 * by build index and the free-slot search both scan from the start and return -1 when nothing
 * matches, while removing and clearing only null out slots, so the array never changes size.
 */
using System.Linq;
using UnityEngine;

public class SceneLoaderHandle
{
    public int buildIndex;
    public SceneState state;
    public SceneState nextState;
    public AsyncOperation asyncOp;

    /// <summary>
    /// Null slots are skipped, so lookups keep working after RemoveHandle.
    /// </summary>
    public static int GetHandleIndex(SceneLoaderHandle[] sceneHandles, int buildIndex)
    {
        int count = sceneHandles.Count();

        for (int i = 0; i < count; i++)
        {
            if (sceneHandles[i] != null &&
                sceneHandles[i].buildIndex == buildIndex)
            {
                return i;
            }
        }

        return -1;
    }

    public static int GetFreeHandle(SceneLoaderHandle[] sceneHandles)
    {
        int count = sceneHandles.Count();

        for (int i = 0; i < count; i++)
        {
            if (sceneHandles[i] == null)
            {
                return i;
            }
        }

        return -1;
    }

    public static void RemoveHandle(SceneLoaderHandle[] sceneHandles, int index)
    {
        sceneHandles[index] = null;
    }

    public static void ClearHandles(SceneLoaderHandle[] sceneHandles)
    {
        int count = sceneHandles.Count();

        for (int i = 0; i < count; i++)
        {
            sceneHandles[i] = null;
        }
    }
}
