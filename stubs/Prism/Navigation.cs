// Stand-in for Prism.Forms written for this project: navigation contracts, parameters and results.
using System;
using System.Threading.Tasks;
using Prism.Common;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
        Task<INavigationResult> GoBackAsync();
    }

    public static class NavigationServiceExtensions
    {
        /// <summary>Navigates with parameters given as (key, value) pairs.</summary>
        public static Task<INavigationResult> NavigateAsync(this INavigationService navigationService, string name, params (string Key, object Value)[] parameters)
        {
            var navigationParameters = new NavigationParameters();
            foreach (var (key, value) in parameters)
                navigationParameters.Add(key, value);
            return navigationService.NavigateAsync(name, navigationParameters);
        }
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }

    public interface INavigationParameters : IParameters
    {
    }

    public class NavigationParameters : ParametersBase, INavigationParameters
    {
    }

    /// <summary>Called on the new page's view model before the page is shown.</summary>
    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface INavigationAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }
}

namespace Prism.AppModel
{
    /// <summary>Follows the page's Appearing and Disappearing events (hooked when the view model is autowired).</summary>
    public interface IPageLifecycleAware
    {
        void OnAppearing();
        void OnDisappearing();
    }
}
