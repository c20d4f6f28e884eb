// Stand-in for Prism.Forms written for this project: the XAML markup extensions {prism:NavigateTo} and {prism:GoBack}.
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Prism.Navigation.Xaml
{
    /// <summary>A command that navigates with the navigation service of the page holding the element it is set on.</summary>
    public abstract class NavigationExtensionBase : IMarkupExtension<ICommand>, ICommand
    {
        private Element _target;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        /// <summary>
        /// Always true here, and CanExecuteChanged is never raised. Prism's extension reports false
        /// while a navigation it started is still running.
        /// </summary>
        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// The parameter is ignored in this stub, whereas Prism turns it into navigation
        /// parameters.
        /// </summary>
        public async void Execute(object parameter)
        {
            var page = FindPage(_target);
            var navigationService = page == null ? null : PageNavigationService.GetNavigationService(page);
            if (navigationService == null)
            {
                Console.Error.WriteLine($"{GetType().Name}: no page with a navigation service holds {_target?.GetType().Name ?? "the target"}.");
                return;
            }
            await NavigateAsync(navigationService);
        }

        public ICommand ProvideValue(IServiceProvider serviceProvider)
        {
            var valueTarget = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            _target = valueTarget?.TargetObject as Element;
            return this;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);

        protected abstract Task NavigateAsync(INavigationService navigationService);

        private static Page FindPage(Element element)
        {
            while (element != null && !(element is Page))
                element = element.Parent;
            return (Page)element;
        }
    }

    /// <summary>{prism:NavigateTo Name=X}, {prism:NavigateTo X} or {prism:NavigateTo 'X'}.</summary>
    [ContentProperty(nameof(Name))]
    public class NavigateToExtension : NavigationExtensionBase
    {
        public NavigateToExtension()
        {
        }

        public NavigateToExtension(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        protected override Task NavigateAsync(INavigationService navigationService) => navigationService.NavigateAsync(Name);
    }

    /// <summary>{prism:GoBack}.</summary>
    public class GoBackExtension : NavigationExtensionBase
    {
        protected override Task NavigateAsync(INavigationService navigationService) => navigationService.GoBackAsync();
    }
}
