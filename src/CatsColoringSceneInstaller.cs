/*
 * In each scene, the coloring controller is obtained from the paint loader factory's LoadColoring
 * and is built eagerly when the container starts.
 */
using UnityEngine;
using Zenject;

public class CatsColoringSceneInstaller : MonoInstaller<CatsColoringSceneInstaller>
{
    public override void InstallBindings()
    {
        Container.Bind<CatsColoringPaintLoaderFabric>().AsSingle();
        Container.Bind<ColoringController>().FromResolveGetter<CatsColoringPaintLoaderFabric>(obj => obj.LoadColoring()).AsSingle().NonLazy();
    }
}
