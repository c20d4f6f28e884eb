// Stand-in for Prism.Forms written for this project: the AutowireViewModel attached property and the view-to-view-model naming rule.
using System;
using System.Collections.Concurrent;
using Prism.AppModel;
using Prism.Common;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false, propertyChanged: OnAutowireViewModelChanged);

        private static readonly ConcurrentDictionary<Type, Type> Registered = new ConcurrentDictionary<Type, Type>();

        public static bool GetAutowireViewModel(BindableObject view) => (bool)view.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject view, bool value) => view.SetValue(AutowireViewModelProperty, value);

        internal static void Register(Type viewType, Type viewModelType) => Registered[viewType] = viewModelType;

        /// <summary>The registered view model type, else X.ViewModels.FooViewModel for X.Views.Foo in the view's assembly; null if none.</summary>
        internal static Type GetViewModelType(Type viewType)
        {
            if (Registered.TryGetValue(viewType, out var registered))
                return registered;
            // Prism appends only "Model" when the view name already ends in "View". This stub
            // always appends "ViewModel", so Views.FooView maps to ViewModels.FooViewViewModel.
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel";
            return viewType.Assembly.GetType(name);
        }

        /// <summary>Builds the view's view model through the container; a page's own navigation service goes to its constructor.</summary>
        internal static object CreateViewModel(BindableObject view)
        {
            var container = ContainerLocator.Container;
            var viewModelType = GetViewModelType(view.GetType());
            if (container == null || viewModelType == null)
                return null;
            if (view is Page page)
                return container.Resolve(viewModelType, (typeof(INavigationService), (object)PageNavigationService.GetNavigationService(page)));
            return container.Resolve(viewModelType);
        }

        private static void OnAutowireViewModelChanged(BindableObject view, object oldValue, object newValue)
        {
            if (!(bool)newValue)
                return;
            var viewModel = CreateViewModel(view);
            if (viewModel == null)
                return;
            view.BindingContext = viewModel;
            if (view is Page page)
            {
                page.Appearing += (sender, e) => PageUtilities.InvokeAware<IPageLifecycleAware>(page, a => a.OnAppearing());
                page.Disappearing += (sender, e) => PageUtilities.InvokeAware<IPageLifecycleAware>(page, a => a.OnDisappearing());
            }
        }
    }
}
