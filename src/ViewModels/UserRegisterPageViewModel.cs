/*
 * Registration screen with first name, last name, email and password fields. ValidateCommand
 * re-checks one field as it is edited. RegisterCommand validates all the fields that have rules
 * and sends them to the user service off the UI thread. On success it shows the server's message
 * and moves to the login page; on failure it shows the error message.
 */
using DORVOVIK.Mobile.Framework.Validations;
using DORVOVIK.Mobile.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;

namespace DORVOVIK.Mobile.ViewModels
{
    public class UserRegisterPageViewModel : ViewModelBase
    {
        private readonly IUserService userService;
        private readonly IPageDialogService dialogService;
        private ValidatableObject<string> _firstName;
        /// <summary>
        /// Last name gets no validation rules, so an empty value is still sent.
        /// </summary>
        private ValidatableObject<string> _lastName;
        private ValidatableObject<string> _email;
        private ValidatableObject<string> _password;

        public ValidatableObject<string> FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }
        public ValidatableObject<string> LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }
        public ValidatableObject<string> Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }
        public ValidatableObject<string> Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }
        public DelegateCommand<string> ValidateCommand { get; set; }
        public DelegateCommand RegisterCommand { get; set; }

        public UserRegisterPageViewModel(INavigationService navService, IUserService userService, IPageDialogService dialogService) : base(navService)
        {
            this.userService = userService;
            this.dialogService = dialogService;

            AddValidations();

            ValidateCommand = new DelegateCommand<string>(type => Validate(type));
            RegisterCommand = new DelegateCommand(async () => await RegisterAsync());
        }

        private async Task RegisterAsync()
        {
            if (Validate(string.Empty))
            {
                IsBusy = true;
                // Task.Run keeps the blocking call off the UI thread. IsBusy covers only the
                // network call, not the dialogs that follow it.
                Models.ApiResult result = await Task.Run(() => userService.Register(_firstName.Value, _lastName.Value, _email.Value, _password.Value));
                IsBusy = false;
                if (!result.IsError)
                {
                    // On success Result holds the text shown to the user. The app then opens the
                    // login page, whose Initialize clears any stored token.
                    await dialogService.DisplayAlertAsync("Welcome!", result.Result, "OK");
                    await navigationService.NavigateAsync("UserLoginPage");
                }
                else
                {
                    await dialogService.DisplayAlertAsync("Error!", result?.ResponseException?.ExceptionMessage, "OK");
                }
            }
        }
        private void AddValidations()
        {
            _firstName = new ValidatableObject<string>();
            _lastName = new ValidatableObject<string>();
            _email = new ValidatableObject<string>();
            _password = new ValidatableObject<string>();

            _firstName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter First Name" });
            _email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter email address" });
            _email.Validations.Add(new EmailRule<string> { ValidationMessage = "Username should be email address." });
            _password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter password" });
        }
        /// <summary>
        /// With an empty type, all three fields with rules are validated, and the result is true
        /// only if all of them pass. With a field name only that field is checked, so the call
        /// returns false and serves only to refresh that field's messages.
        /// </summary>
        public bool Validate(string type)
        {
            bool isValidFirstName = false, isValidEmail = false, isValidPassword = false;
            if (String.IsNullOrEmpty(type) || type == "FirstName")
            {
                isValidFirstName = _firstName.Validate();
            }
            if (String.IsNullOrEmpty(type) || type == "Email")
            {
                isValidEmail = _email.Validate();
            }
            if (String.IsNullOrEmpty(type) || type == "Password")
            {
                isValidPassword = _password.Validate();
            }
            return (isValidFirstName && isValidEmail && isValidPassword);
        }

    }
}
