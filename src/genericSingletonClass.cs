using UnityEngine;
using UnityEngine.SceneManagement;

public class genericSingletonClass<T> : MonoBehaviour where T : Component
{
    private static T instance;
    public static T Instance
    {
        get
        {
            // Lazy lookup: reuse an instance already in the scene, else create a GameObject named
            // after T and add T.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = typeof(T).Name;
                    instance = obj.AddComponent<T>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// The first instance survives scene loads, also when Instance found it before this Awake.
    /// Later duplicates destroy their GameObject, yet afterAwake still runs on them.
    /// </summary>
    public virtual void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this as T;
            DontDestroyOnLoad (gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        afterAwake();
    }

    virtual protected void afterAwake() {}
}
