// Stand-in for Prism.Forms written for this project: page navigation over Xamarin.Forms NavigationPage and the application's modal stack.
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Ioc;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace Prism.Navigation
{
    /// <summary>
    /// Each page has its own service (kept in the NavigationService attached property); names are relative to that page.
    /// The aware callbacks on going back run in OnPagePopped, which handles every pop, also those made directly with Xamarin.Forms.
    /// </summary>
    public class PageNavigationService : INavigationService
    {
        public static readonly BindableProperty NavigationServiceProperty = BindableProperty.CreateAttached(
            "NavigationService", typeof(INavigationService), typeof(PageNavigationService), null);

        private const string AbsolutePrefix = "app:///";
        private static bool _silent;
        private readonly IContainerProvider _container;

        public PageNavigationService(IContainerProvider container)
        {
            _container = container;
        }

        /// <summary>The page this service navigates from; null for the application's own service.</summary>
        public Page Page { get; internal set; }

        /// <summary>The page's navigation service, created on first use.</summary>
        public static INavigationService GetNavigationService(Page page)
        {
            if (page.GetValue(NavigationServiceProperty) is INavigationService existing)
                return existing;
            var service = ContainerLocator.Container?.Resolve<INavigationService>();
            if (service == null)
                return null;
            if (service is PageNavigationService pageService)
                pageService.Page = page;
            page.SetValue(NavigationServiceProperty, service);
            return service;
        }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null);

        /// <summary>Accepts "X", "NavigationPage/X" and "app:///" before either.</summary>
        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters)
        {
            try
            {
                parameters = parameters ?? new NavigationParameters();
                var absolute = (name ?? throw new ArgumentNullException(nameof(name))).StartsWith(AbsolutePrefix, StringComparison.Ordinal);
                var segments = (absolute ? name.Substring(AbsolutePrefix.Length) : name).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (segments.Length == 0 || segments.Length > 2 || (segments.Length == 2 && segments[0] != "NavigationPage"))
                    throw new ArgumentException($"Unsupported navigation name '{name}'.");

                var target = CreatePage(segments[segments.Length - 1]);
                PageUtilities.InvokeAware<IInitialize>(target, a => a.Initialize(parameters));
                var shown = target;
                if (segments.Length == 2)
                {
                    var navigationPage = (NavigationPage)CreatePage("NavigationPage");
                    Track(navigationPage);
                    await navigationPage.PushAsync(target);
                    shown = navigationPage;
                }

                var from = PageUtilities.GetCurrentPage();
                if (absolute || Page == null)
                    await SetMainPageAsync(shown);
                else if (Page.Parent is NavigationPage parent && !(shown is NavigationPage) && !UseModal(parameters))
                    await parent.PushAsync(shown);
                else
                    await Application.Current.MainPage.Navigation.PushModalAsync(shown);

                if (from != null)
                    PageUtilities.InvokeAware<INavigationAware>(from, a => a.OnNavigatedFrom(parameters));
                PageUtilities.InvokeAware<INavigationAware>(target, a => a.OnNavigatedTo(parameters));
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return Fail(ex);
            }
        }

        /// <summary>Pops inside the top NavigationPage when it has pages to pop, else pops the top modal page.</summary>
        public async Task<INavigationResult> GoBackAsync()
        {
            try
            {
                var navigation = Application.Current.MainPage.Navigation;
                var top = navigation.ModalStack.LastOrDefault() ?? Application.Current.MainPage;
                if (top is NavigationPage navigationPage && navigationPage.StackDepth > 1)
                {
                    Track(navigationPage);
                    await navigationPage.PopAsync();
                }
                else if (navigation.ModalStack.Count > 0)
                    await navigation.PopModalAsync();
                else
                    throw new InvalidOperationException("There is no page to go back to.");
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return Fail(ex);
            }
        }

        /// <summary>Called for every page popped from a tracked NavigationPage or from the application's modal stack:
        /// OnNavigatedFrom on the popped page, OnNavigatedTo on the page now shown. Dialog pages are left to the dialog service.</summary>
        internal static void OnPagePopped(Page popped)
        {
            if (_silent || popped is DialogPage || popped.BindingContext is IDialogAware)
                return;
            var parameters = new NavigationParameters();
            PageUtilities.InvokeAware<INavigationAware>(popped, a => a.OnNavigatedFrom(parameters));
            var revealed = PageUtilities.GetCurrentPage();
            if (revealed != null)
                PageUtilities.InvokeAware<INavigationAware>(revealed, a => a.OnNavigatedTo(parameters));
        }

        private static void Track(NavigationPage navigationPage)
        {
            navigationPage.Popped -= OnNavigationPagePopped;
            navigationPage.Popped += OnNavigationPagePopped;
        }

        private static void OnNavigationPagePopped(object sender, NavigationEventArgs e) => OnPagePopped(e.Page);

        private static bool UseModal(INavigationParameters parameters) =>
            parameters.ContainsKey("useModalNavigation") && parameters.GetValue<bool>("useModalNavigation");

        /// <summary>Clears the modal stack (without callbacks) and makes the page the MainPage.</summary>
        private static async Task SetMainPageAsync(Page page)
        {
            var application = Application.Current;
            if (application.MainPage != null)
            {
                _silent = true;
                try
                {
                    while (application.MainPage.Navigation.ModalStack.Count > 0)
                        await application.MainPage.Navigation.PopModalAsync(false);
                }
                finally
                {
                    _silent = false;
                }
            }
            application.MainPage = page;
        }

        private Page CreatePage(string name) =>
            _container.Resolve(typeof(object), name) as Page
            ?? throw new ArgumentException($"No page is registered for navigation under '{name}'.");

        private static INavigationResult Fail(Exception ex)
        {
            Console.Error.WriteLine($"Navigation failed: {ex}");
            return new NavigationResult { Success = false, Exception = ex };
        }
    }
}
