/*
 * Binds app-wide services: level changing, the load screen from a resource prefab, the in-app
 * store backed by Google Play, the free content service, the push and rate request checkers, and
 * the screen-awake helper. It then adds the common submodule bindings to the same container.
 */
using UnityEngine;
using Zenject;

public class GlobalInstaller : MonoInstaller<GlobalInstaller>
{
    [SerializeField] 
    private GameObject _connectionToStoreScreenPrefab;

    public override void InstallBindings()
    {
        Container.Bind<LevelChanger>().AsSingle();
        Container.Bind<LoadscreenManager>().FromComponentInNewPrefabResource("GUI/LoadscreenCameraPrefab").AsSingle();
        Container.Bind<Store.InAppDictionary>().AsSingle();
        Container.Bind<Store.IInAppManager>().To<Store.GooglePlayInAppManager>().AsSingle();
        // The store controller comes from an instance of the prefab assigned in the inspector and
        // is built eagerly.
        Container.Bind<Store.InAppController>().FromComponentInNewPrefab(_connectionToStoreScreenPrefab).AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<FreeContentService>().AsSingle();

        Container.BindInterfacesAndSelfTo<ColoringPushController>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<ColoringPushRequestChecker>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<ColoringRateRequestChecker>().AsSingle().NonLazy();
        // BindInterfacesTo exposes NeverSleepScreen only through its interfaces, not as its own
        // type.
        Container.BindInterfacesTo<NeverSleepScreen>().AsSingle().NonLazy();

        Installer<CommonSubmoduleInstaller>.Install(Container);
    }
}
