// Stand-in for Prism.Forms written for this project: container contracts used by the app and the stand-in.
using System;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        T Resolve<T>();
        object Resolve(Type type);
        object Resolve(Type type, string name);
        /// <summary>Resolves the type, handing the given instances to any dependency of the given types.</summary>
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }

    public interface IContainerRegistry
    {
        /// <summary>A new TTo on each resolve.</summary>
        void Register<TFrom, TTo>() where TTo : TFrom;
        /// <summary>One TTo for the whole application.</summary>
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
        void RegisterInstance<T>(T instance);
        /// <summary>Registers the page under its type name (or the given name); its view model follows the naming rule.</summary>
        void RegisterForNavigation<TView>(string name = null) where TView : Page;
        /// <summary>Registers the dialog view under its type name (or the given name) with its view model.</summary>
        void RegisterDialog<TView, TViewModel>(string name = null) where TView : VisualElement where TViewModel : IDialogAware;
    }

    /// <summary>The container of the running PrismApplication, for the parts built by XAML.</summary>
    internal static class ContainerLocator
    {
        public static IContainerProvider Container { get; set; }
    }
}
