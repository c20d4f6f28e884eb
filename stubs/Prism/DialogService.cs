// Stand-in for Prism.Forms written for this project: dialogs shown as modal pages, closed when the view model asks.
using System;
using System.Linq;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Services.Dialogs
{
    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    public interface IDialogAware
    {
        event Action<IDialogParameters> RequestClose;
        bool CanCloseDialog();
        void OnDialogClosed();
        void OnDialogOpened(IDialogParameters parameters);
    }

    public interface IDialogParameters : IParameters
    {
    }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }
        /// <summary>Set when the dialog could not be shown.</summary>
        Exception Exception { get; }
    }

    public class DialogResult : IDialogResult
    {
        public IDialogParameters Parameters { get; set; }
        public Exception Exception { get; set; }
    }

    /// <summary>The modal page that holds a dialog view.</summary>
    internal class DialogPage : ContentPage
    {
    }

    public class DialogService : IDialogService
    {
        private readonly IContainerProvider _container;

        public DialogService(IContainerProvider container)
        {
            _container = container;
        }

        /// <summary>Builds the registered view and its view model, calls OnDialogOpened and pushes the dialog as a modal page.
        /// On RequestClose (when CanCloseDialog) the page is popped; once popped (also by a direct pop) OnDialogClosed runs
        /// and the callback gets the parameters given to RequestClose.</summary>
        public async void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            try
            {
                var view = _container.Resolve(typeof(object), name) as VisualElement
                    ?? throw new ArgumentException($"No dialog is registered under '{name}'.");
                if (view.BindingContext == null)
                    view.BindingContext = ViewModelLocator.CreateViewModel(view);
                var aware = view.BindingContext as IDialogAware
                    ?? throw new InvalidOperationException($"The view model of dialog '{name}' does not implement IDialogAware.");
                var page = view as Page ?? new DialogPage { Content = (View)view };
                var navigation = Application.Current.MainPage.Navigation;
                IDialogParameters closeParameters = null;

                async void OnRequestClose(IDialogParameters closing)
                {
                    if (!aware.CanCloseDialog() || navigation.ModalStack.LastOrDefault() != page)
                        return;
                    closeParameters = closing;
                    await navigation.PopModalAsync();
                }

                void OnModalPopped(object sender, ModalPoppedEventArgs e)
                {
                    if (e.Modal != page)
                        return;
                    aware.RequestClose -= OnRequestClose;
                    Application.Current.ModalPopped -= OnModalPopped;
                    aware.OnDialogClosed();
                    callback?.Invoke(new DialogResult { Parameters = closeParameters ?? new DialogParameters() });
                }

                aware.RequestClose += OnRequestClose;
                Application.Current.ModalPopped += OnModalPopped;
                aware.OnDialogOpened(parameters ?? new DialogParameters());
                await navigation.PushModalAsync(page);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"Dialog '{name}' failed: {ex}");
                callback?.Invoke(new DialogResult { Parameters = new DialogParameters(), Exception = ex });
            }
        }
    }
}
