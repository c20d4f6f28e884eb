// Stand-in for Prism.Forms written for this project: PrismApplication (container, first navigation) and the XAML namespace http://prismlibrary.com.
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using Prism.Unity;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Navigation.Xaml")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Behaviors")]

namespace Prism
{
    public abstract class PrismApplication : Application
    {
        /// <summary>Builds the Unity container, registers the stand-in's services, then calls RegisterTypes and OnInitialized.</summary>
        protected PrismApplication()
        {
            var container = new UnityContainerExtension();
            Container = container;
            ContainerLocator.Container = container;
            container.RegisterInstance<IContainerProvider>(container);
            container.RegisterInstance<IContainerRegistry>(container);
            container.Register<INavigationService, PageNavigationService>();
            container.RegisterSingleton<IPageDialogService, PageDialogService>();
            container.RegisterSingleton<IDialogService, DialogService>();
            container.RegisterForNavigation<NavigationPage>();
            ModalPopped += (sender, e) => PageNavigationService.OnPagePopped(e.Modal);
            NavigationService = container.Resolve<INavigationService>();
            RegisterTypes(container);
            OnInitialized();
        }

        public IContainerProvider Container { get; }

        /// <summary>Navigation service with no page: its navigations replace MainPage.</summary>
        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
