/*
 * Binds DeviceInfo, created eagerly, and AppTimeCounterService on its own new GameObject; binding
 * interfaces lets Zenject call IInitializable.Initialize.
 */
using UnityEngine;
using Zenject;

public class CommonSubmoduleInstaller : Installer<CommonSubmoduleInstaller>
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<DeviceInfo>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<AppTimeCounterService>().FromNewComponentOnNewGameObject().AsSingle();
    }
}
