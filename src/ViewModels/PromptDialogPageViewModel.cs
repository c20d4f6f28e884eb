/*
 * Dialog view model that shows a PromptDialogConfig passed on open. When closed by its command, it
 * returns a result flagged OK that carries the config's text.
 */
using DORVOVIK.Mobile.Framework.Helpers;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;

namespace DORVOVIK.Mobile.ViewModels
{
    public class PromptDialogPageViewModel : BindableBase, IDialogAware
    {
        private PromptDialogConfig _config;
        public event Action<IDialogParameters> RequestClose;

        /// <summary>
        /// Always allows closing, so the dialog service never blocks a close request.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }
        public PromptDialogConfig Config
        {
            get => _config;
            set => SetProperty(ref _config, value);
        }

        public DelegateCommand CloseDialogCommand { get; set; }
        public PromptDialogPageViewModel()
        {
            CloseDialogCommand = new DelegateCommand(() =>
            {
                // Always reports OK=true; Text is null when no config was received.
                var param = new DialogParameters
                {
                    { "result", new PromptDialogResult { OK=true, Text = _config?.Text} }
                };
                RequestClose?.Invoke(param);
            });
        }
        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // A missing key or a null config leaves the current Config unchanged.
            if(parameters.ContainsKey("config"))
            {
                var param = parameters.GetValue<PromptDialogConfig>("config");
                if (param != null)
                {
                    Config = param;

                }
            }
        }
    }
}
