// Stand-in for Zenject (Extenject) dependency injection: installers, project and scene contexts, ZenjectBinding.
// Not Zenject's code; written from this game's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public abstract class MonoInstallerBase : MonoBehaviour
    {
        [Inject] DiContainer _container;
        protected DiContainer Container => _container;
        public virtual void InstallBindings() { }
    }

    public class MonoInstaller : MonoInstallerBase { }
    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived> { }

    public abstract class InstallerBase
    {
        [Inject] DiContainer _container;
        protected DiContainer Container => _container;
        public abstract void InstallBindings();
    }

    public abstract class Installer : InstallerBase { }

    public abstract class Installer<TDerived> : Installer where TDerived : Installer<TDerived>
    {
        // The installer is made (and given the container) through the container, then installs into it.
        public static void Install(DiContainer container) => container.Instantiate<TDerived>(null).InstallBindings();
    }

    public enum BindTypes { Self, AllInterfaces, AllInterfacesAndSelf }

    // Binds its components into the scene's container (as instances, with Identifier as id when set).
    public class ZenjectBinding : MonoBehaviour
    {
        public Component[] Components;
        public string Identifier = "";
        public BindTypes BindType = BindTypes.Self;
    }

    // What the project and scene contexts share: install, then the lifecycle of their own bindings
    // (IInitializable.Initialize once at Start, ITickable.Tick every frame, IDisposable.Dispose when destroyed).
    public abstract class Context : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public DiContainer Container;

        List<ITickable> _tickables = new List<ITickable>();
        List<IDisposable> _disposables = new List<IDisposable>();
        bool _started, _ticking;

        // Installers, then ZenjectBindings under roots, then every MonoBehaviour under roots is injected,
        // then NonLazy bindings are made. Awake/OnEnable of new objects wait until all of it is done.
        protected void InstallInto(DiContainer container, IEnumerable<GameObject> roots)
        {
            Container = container;
            using (Engine.DeferAwake())
            {
                foreach (var installer in (Installers ?? new List<MonoInstaller>()).Where(i => i != null))
                {
                    container.Inject(installer);
                    installer.InstallBindings();
                }
                var rootList = roots.Where(r => r != null).ToList();
                foreach (var root in rootList)
                    foreach (var zb in root.transform.GetComponentsInChildren<ZenjectBinding>(true))
                        container.BindComponent(zb);
                var behaviours = rootList.SelectMany(r => r.transform.GetComponentsInChildren<MonoBehaviour>(true)).ToList();
                foreach (var behaviour in behaviours)
                    container.InjectOnce(behaviour, null);
                container.ResolveNonLazy();
            }
        }

        protected void StartKernel()
        {
            if (_started || Container == null) return;
            _started = true;
            var initializables = Container.LocalAll<IInitializable>();
            _tickables = Container.LocalAll<ITickable>();
            _disposables = Container.LocalAll<IDisposable>();
            if (!_ticking)
            {
                _ticking = true;
                Engine.Updating += Tick;
                ZenjectState.Live.Add(this);
            }
            foreach (var initializable in initializables)
            {
                try { initializable.Initialize(); }
                catch (Exception e)
                {
                    throw new ZenjectException("Error while initializing " + DiContainer.TypeName(initializable.GetType()) + ": " + e.Message, e);
                }
            }
        }

        void Tick()
        {
            if (this == null) { StopTicking(); return; }
            foreach (var tickable in _tickables.ToList())
                Engine.Safe(tickable.Tick);
        }

        internal void StopTicking()
        {
            if (_ticking) Engine.Updating -= Tick;
            _ticking = false;
            ZenjectState.Live.Remove(this);
        }

        protected void DisposeKernel()
        {
            StopTicking();
            if (!_started) return;
            var disposables = _disposables;
            _disposables = new List<IDisposable>();
            for (int i = disposables.Count - 1; i >= 0; i--)
                Engine.Safe(disposables[i].Dispose);
        }
    }

    // The container of the objects that live across scenes; the parent of every scene container.
    public class ProjectContext : Context
    {
        public static ProjectContext Instance { get; internal set; }

        // Objects the container makes are kept under this object's transform.
        public void Install()
        {
            Instance = this;
            InstallInto(new DiContainer { DefaultParent = transform, Name = "project" }, new[] { gameObject });
        }

        void Start() => StartKernel();

        void OnDestroy()
        {
            DisposeKernel();
            if (ReferenceEquals(Instance, this)) Instance = null;
        }
    }

    // The container of the active scene, falling back to the project container.
    public class SceneContext : Context
    {
        public void Install()
        {
            var parent = ProjectContext.Instance != null ? ProjectContext.Instance.Container : null;
            InstallInto(new DiContainer(parent) { Name = "scene" }, SceneManager.GetActiveScene().GetRootGameObjects());
        }

        void Start() => StartKernel();
        void OnDestroy() => DisposeKernel();
    }

    // Statics of the stand-in, cleared when the engine resets.
    internal static class ZenjectState
    {
        internal static readonly List<Context> Live = new List<Context>();

        internal static void Hook()
        {
            Engine.Resetting -= Clear;
            Engine.Resetting += Clear;
        }

        static void Clear()
        {
            foreach (var context in Live.ToList()) context.StopTicking();
            Live.Clear();
            ProjectContext.Instance = null;
            InjectInfo.Clear();
        }
    }
}
