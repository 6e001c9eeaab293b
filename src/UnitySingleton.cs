/*
 * Gives each component type T one shared instance that survives scene loads. Instance finds an
 * existing T, or else adds one to a new hidden GameObject that is not saved. Awake keeps the first
 * instance and destroys the GameObjects of later copies.
 */
using UnityEngine;

public class UnitySingleton<T> : MonoBehaviour where T : Component
{
    static T _Instance;

    public static T Instance
    {
        get
        {
            if(_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(T)) as T;
                if(_Instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    _Instance = obj.AddComponent(typeof(T)) as T;
                }
            }
            return _Instance;
        }
    }

    public virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if(_Instance == null)
        {
            _Instance = this as T;
        }else if(_Instance != this){
            Destroy(gameObject);
        }
    }
}
