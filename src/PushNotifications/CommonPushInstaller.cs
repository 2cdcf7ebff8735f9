/*
 * Binds one eagerly created push controller on its own new game object, and a fresh request
 * checker for each injection.
 */
using Zenject;

namespace PushNotifications
{
	public class CommonPushInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<PushController>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
			Container.Bind<IPushRequestChecker>().To<PushRequestChecker>().AsTransient();
		}
	}
}
