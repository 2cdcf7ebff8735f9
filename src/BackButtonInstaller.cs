/*
 * Registers BackButtonController as a non-lazy single instance, so it is created at once and
 * receives its Initialize, Tick and Dispose calls.
 */
using UnityEngine;
using Zenject;

public class BackButtonInstaller : MonoInstaller<BackButtonInstaller>
{
    [SerializeField]
    private BackButtonController _backButtonPrefab;

    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<BackButtonController>().AsSingle().NonLazy();
    }
}
