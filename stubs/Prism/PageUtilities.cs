// Stand-in for Prism.Forms written for this project: finds the page shown and calls the aware interfaces of a page and its view model.
using System;
using System.Linq;
using Xamarin.Forms;

namespace Prism.Common
{
    internal static class PageUtilities
    {
        /// <summary>The top modal page, else MainPage; a NavigationPage stands for its CurrentPage.</summary>
        public static Page GetCurrentPage()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return null;
            return Unwrap(main.Navigation.ModalStack.LastOrDefault() ?? main);
        }

        public static Page Unwrap(Page page)
        {
            while (page is NavigationPage navigationPage && navigationPage.CurrentPage != null)
                page = navigationPage.CurrentPage;
            return page;
        }

        /// <summary>Calls the action on the page and on its BindingContext when they implement T.</summary>
        public static void InvokeAware<T>(Page page, Action<T> action) where T : class
        {
            page = Unwrap(page);
            if (page is T viewAware)
                action(viewAware);
            if (page.BindingContext is T modelAware && !ReferenceEquals(modelAware, page))
                action(modelAware);
        }
    }
}
