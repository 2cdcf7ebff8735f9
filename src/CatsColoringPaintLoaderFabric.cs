/*
 * Loads the prefab of the coloring chosen in GameData: the config whose Id equals ChoosedColoring
 * gives a Resources path, and LoadColoring instantiates what loads from it.
 */
using UnityEngine;
using Zenject;

public class CatsColoringPaintLoaderFabric
{
    [Inject]private DiContainer _container = null;
    [Inject]private GameData _gameData = null;
    [Inject]private ColoringsConfigHolder _configHolder;


    public ColoringController LoadColoring()
    {
        var loadResource = Resources.Load<ColoringController>(GetCurrentColoringResourcesLoadPath);
        return GameObject.Instantiate(loadResource);
    }

    public string GetCurrentColoringResourcesLoadPath
    {
        get
        {
            // Find returns the first config with a matching Id.
            return _configHolder.Configs.Find((ColoringConfig obj) => obj.Id == _gameData.ChoosedColoring).PrefabLoadPath;
        }
    }
}
