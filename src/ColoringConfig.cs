/*
 * Serializable pair of a ColoringID and a prefab path string, both set in the inspector and
 * read-only from code.
 */
using UnityEngine;

[System.Serializable]
public class ColoringConfig
{
    [SerializeField]
    private ColoringID _id;
    [GameObjectPath]
    [SerializeField]
    private string _prefab;

    public ColoringID Id
    {
        get
        {
            return _id;
        }
    }

    public string PrefabLoadPath
    {
        get
        {
            return _prefab;
        }
    }
}
