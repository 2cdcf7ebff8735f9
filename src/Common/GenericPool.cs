using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// Pool of prefab instances made through the container, so their [Inject] fields are filled.
/// Free objects are inactive; the pool grows when none is free. Destroyed objects are dropped.
/// </summary>
public class GenericPool<T> where T : Component
{
    private readonly DiContainer _container;
    private readonly GameObject _prefab;
    private readonly Transform _parent;

    private readonly List<T> _freeObjects = new List<T>();
    private readonly List<T> _activeObjects = new List<T>();

    public GenericPool(DiContainer container, GameObject prefab, int initialCount, Transform parent)
    {
        _container = container;
        _prefab = prefab;
        _parent = parent;

        for (var i = 0; i < initialCount; i++)
        {
            var newObject = CreateObject();
            if (newObject == null)
            {
                return;
            }

            newObject.gameObject.SetActive(false);
            _freeObjects.Add(newObject);
        }
    }

    /// <summary>
    /// Returns an active object: a free one, or a new one when none is free.
    /// </summary>
    public T GetObjectFromPool()
    {
        _freeObjects.RemoveAll(a => a == null);

        T pooledObject;
        if (_freeObjects.Count > 0)
        {
            pooledObject = _freeObjects[0];
            _freeObjects.RemoveAt(0);
        }
        else
        {
            pooledObject = CreateObject();
            if (pooledObject == null)
            {
                return null;
            }
        }

        _activeObjects.Add(pooledObject);
        pooledObject.gameObject.SetActive(true);
        return pooledObject;
    }

    public void ReleaseObject(T pooledObject)
    {
        if (pooledObject == null)
        {
            return;
        }

        _activeObjects.Remove(pooledObject);
        pooledObject.gameObject.SetActive(false);
        if (!_freeObjects.Contains(pooledObject))
        {
            _freeObjects.Add(pooledObject);
        }
    }

    /// <summary>
    /// A copy of the objects in use, so callers may release while walking it.
    /// </summary>
    public List<T> GetAllActiveObjects()
    {
        _activeObjects.RemoveAll(a => a == null);
        return new List<T>(_activeObjects);
    }

    /// <summary>
    /// True only for objects of this pool that are in use now.
    /// </summary>
    public bool IsObjectExistInPool(T pooledObject)
    {
        return pooledObject != null && _activeObjects.Contains(pooledObject);
    }

    private T CreateObject()
    {
        if (_prefab == null)
        {
            Debug.LogError($"GenericPool<{typeof(T).Name}>: prefab is null");
            return null;
        }

        var instance = _container.InstantiatePrefab(_prefab, _parent);
        var component = instance.GetComponent<T>();
        if (component == null)
        {
            Debug.LogError($"GenericPool<{typeof(T).Name}>: prefab {_prefab.name} has no {typeof(T).Name}");
        }

        return component;
    }
}
