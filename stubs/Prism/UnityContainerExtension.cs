// Stand-in for Prism.Forms written for this project: IContainerProvider and IContainerRegistry over a Unity container.
using System;
using System.Linq;
using Prism.Ioc;
using Prism.Mvvm;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;

namespace Prism.Unity
{
    public class UnityContainerExtension : IContainerProvider, IContainerRegistry
    {
        public IUnityContainer Instance { get; } = new UnityContainer();

        public T Resolve<T>() => Instance.Resolve<T>();

        public object Resolve(Type type) => Instance.Resolve(type);

        public object Resolve(Type type, string name) => Instance.Resolve(type, name);

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters)
        {
            var overrides = parameters.Select(p => (ResolverOverride)new DependencyOverride(p.Type, p.Instance)).ToArray();
            return Instance.Resolve(type, overrides);
        }

        public void Register<TFrom, TTo>() where TTo : TFrom => Instance.RegisterType<TFrom, TTo>();

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom =>
            Instance.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());

        public void RegisterInstance<T>(T instance) => Instance.RegisterInstance(instance);

        public void RegisterForNavigation<TView>(string name = null) where TView : Xamarin.Forms.Page =>
            RegisterView(typeof(TView), name);

        public void RegisterDialog<TView, TViewModel>(string name = null)
            where TView : Xamarin.Forms.VisualElement where TViewModel : Services.Dialogs.IDialogAware
        {
            ViewModelLocator.Register(typeof(TView), typeof(TViewModel));
            RegisterView(typeof(TView), name);
        }

        /// <summary>Views are registered as object under their name; a parameterless constructor is preferred
        /// (Unity would otherwise pick NavigationPage(Page root) and build an empty root page).</summary>
        private void RegisterView(Type viewType, string name)
        {
            var members = viewType.GetConstructor(Type.EmptyTypes) != null
                ? new InjectionMember[] { new InjectionConstructor() }
                : new InjectionMember[0];
            // Only a null name falls back to the view type's name; Prism's RegisterForNavigation
            // also falls back when the name is empty or whitespace, which this stub instead passes
            // on as the registration name.
            Instance.RegisterType(typeof(object), viewType, name ?? viewType.Name, null, members);
        }
    }
}
