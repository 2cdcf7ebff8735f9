/*
 * Binds one PopupManager taken from an instance of the popup camera prefab, and a single
 * PopupFactory.
 */
using UnityEngine;
using Zenject;

public class PopupManagerInstaller : MonoInstaller<PopupManagerInstaller>
{
    [SerializeField] 
    private GameObject popupCameraPrefab;

    public override void InstallBindings()
    {
        Container.Bind<PopupManager>().FromComponentInNewPrefab(popupCameraPrefab).AsSingle();
        Container.Bind<PopupFactory>().AsSingle();
    }
}
