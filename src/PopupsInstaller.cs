/*
 * Binds, as singles in the Zenject container, a PopupManager taken from a newly instantiated popup
 * camera prefab and a PopupFactory.
 */
using UnityEngine;
using Zenject;

public class PopupsInstaller : MonoInstaller
{
	[SerializeField] private GameObject popupCameraPrefab;

	public override void InstallBindings()
	{
		Container.Bind<PopupManager>().FromComponentInNewPrefab(popupCameraPrefab).AsSingle();
		Container.Bind<PopupFactory>().AsSingle();
	}
}
