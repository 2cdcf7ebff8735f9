/*
 * Binds one PopupManager taken from a new instance of the camera prefab, and one PopupFactory,
 * both as container singletons.
 */
using UnityEngine;
using Zenject;

public class CommonPopupInstaller : MonoInstaller
{
    [SerializeField]
    private GameObject popupCameraPrefab;

    public override void InstallBindings()
    {         
        Container.Bind<PopupManager>().FromComponentInNewPrefab(popupCameraPrefab).AsSingle();
        Container.Bind<PopupFactory>().AsSingle();
    }
}
