/*
 * Binds whatever LocalizationManager is assigned in the inspector as the single instance Zenject
 * injects into dependents.
 */
using UnityEngine;
using Zenject;

namespace Localization
{
    public class LocalizationInstaller : MonoInstaller
    {
        [SerializeField] 
        private LocalizationManager localizationManager;

        public override void InstallBindings()
        {
            Container.Bind<LocalizationManager>().FromInstance(localizationManager).AsSingle();
        }
    }
}
