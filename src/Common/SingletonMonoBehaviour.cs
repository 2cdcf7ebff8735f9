using UnityEngine;
using Zenject;

/// <summary>
/// One scene-wide instance reachable through Instance. Zenject injects before Awake, so OnAwake
/// can use the injected fields.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    public static T Instance { get; private set; }

    [Inject]
    protected DiContainer _diContainer;

    protected virtual void Awake()
    {
        Instance = (T)this;
        OnAwake();
    }

    protected virtual void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Runs once, from Awake, after injection.
    /// </summary>
    protected virtual void OnAwake()
    {
    }
}
