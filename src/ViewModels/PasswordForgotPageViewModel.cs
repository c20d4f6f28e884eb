/*
 * Drives a forgot-password screen. The Email field carries two validation rules, and
 * ValidateCommand checks it on demand. RequestOTPCommand validates the field and then calls the
 * user service on a worker thread. On success it shows the returned message and navigates to the
 * reset page with the address. IsBusy is true for the span of the service call.
 */
using DORVOVIK.Mobile.Framework.Validations;
using DORVOVIK.Mobile.Models;
using DORVOVIK.Mobile.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;

namespace DORVOVIK.Mobile.ViewModels
{
    public class PasswordForgotPageViewModel : ViewModelBase
    {
        private readonly IUserService userService;
        private readonly IPageDialogService dialogService;
        private ValidatableObject<string> _email;
        public ValidatableObject<string> Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public DelegateCommand<string> ValidateCommand { get; set; }
        public DelegateCommand RequestOTPCommand { get; set; }

        public PasswordForgotPageViewModel(INavigationService navService, IUserService userService, IPageDialogService dialogService)
            : base(navService)
        {
            this.userService = userService;
            this.dialogService = dialogService;
            // AddValidations must run before either command can fire, since Validate and
            // RequestOTPAsync both dereference _email.
            AddValidations();
            ValidateCommand = new DelegateCommand<string>((type) =>
            {
                Validate(type);
            });

            RequestOTPCommand = new DelegateCommand(async () =>
            {
                await RequestOTPAsync();
            });
        }

        private async Task RequestOTPAsync()
        {
            // An empty type validates every field, which here is only Email.
            if (Validate(string.Empty))
            {
                IsBusy = true;

                // Task.Run moves the synchronous service call off the calling thread while this
                // method awaits it.
                var result = await Task.Run(() => userService.ForgotPassword(_email.Value));
                IsBusy = false;
                if (!result.IsError)
                {
                    await dialogService.DisplayAlertAsync("Success!", result.Result, "OK");
                    // The address is passed on as the "Email" navigation parameter.
                    await navigationService.NavigateAsync("PasswordResetPage", ("Email", _email.Value));
                }
                else
                {
                    await dialogService.DisplayAlertAsync("Error!", result?.ResponseException?.ExceptionMessage, "OK");
                }
            }
        }

        private void AddValidations()
        {
            // Assigns the backing field directly, so SetProperty raises no change notification for
            // this first value.
            _email = new ValidatableObject<string>
            {
                Value = "user@mail.example"
            };

            _email.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Please enter Username"
            });

            _email.Validations.Add(new EmailRule<string>
            {
                ValidationMessage = "Username should be email address."
            });
        }

        public bool Validate(string type)
        {
            var isValid = false;
            // Any type other than empty or "Email" leaves isValid false, so an unknown name
            // reports invalid.
            if (string.IsNullOrEmpty(type) || type == nameof(Email))
            {
                isValid = _email.Validate();
            }

            return isValid;
        }
    }
}
