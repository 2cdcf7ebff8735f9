/*
 * Binds the coloring app's shared services: game data, the coloring config loaded from a
 * ScriptableObject resource, the eagerly created time reporter, and an end-of-frame invoker on its
 * own GameObject.
 */
using UnityEngine;
using Zenject;

public class CatsColoringInstaller : MonoInstaller<CatsColoringInstaller>
{
    public override void InstallBindings()
    {
		Container.Bind<GameData>().AsSingle();
        Container.Bind<ColoringsConfigHolder>().FromScriptableObjectResource(ColoringsConfigHolder.ResourcesLoadPath).AsSingle();
        Container.BindInterfacesAndSelfTo<AppTimerCounterReporter>().AsSingle().NonLazy();
        Container.Bind<InvokeMicroService>().FromNewComponentOnNewGameObject().AsSingle();
    }
}
