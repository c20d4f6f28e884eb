/*
 * Collects a one-time code, a new password and its confirmation, checks them with per-field rules,
 * and sends them to the user service to reset the password. The email comes from navigation and is
 * stored by Initialize. The constructor builds the three validated fields before wiring the
 * commands. UpdatePasswordAsync validates every field and calls the service off the UI thread. It
 * then either shows the server message and moves to the login page, or shows the error text.
 */
using DORVOVIK.Mobile.Framework.Validations;
using DORVOVIK.Mobile.Services;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;

namespace DORVOVIK.Mobile.ViewModels
{
    public class PasswordResetPageViewModel : ViewModelBase, IInitialize
    {
        private readonly IUserService userService;
        private readonly IPageDialogService dialogService;
        /// <summary>
        /// Set only by Initialize. It stays null when no non-empty Email parameter was passed, and
        /// is then sent to ResetPassword as null.
        /// </summary>
        private string _email { get; set; }

        private ValidatableObject<string> _otp;
        public ValidatableObject<string> OTP
        {
            get => _otp;
            set => SetProperty(ref _otp, value);
        }

        private ValidatableObject<string> _password;
        public ValidatableObject<string> Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        private ValidatableObject<string> _confirmPassword;
        public ValidatableObject<string> ConfirmPassword
        {
            get => _confirmPassword;
            set => SetProperty(ref _confirmPassword, value);
        }
        public DelegateCommand<string> ValidateCommand { get; set; }
        public DelegateCommand UpdatePasswordCommand { get; set; }
        public PasswordResetPageViewModel(
            INavigationService navService,
            IUserService userService,
            IPageDialogService dialogService)
            :base(navService)
        {
            this.userService = userService;
            this.dialogService = dialogService;
            // Runs first so the backing fields exist before any command or binding can call
            // Validate.
            AddValidations();
            ValidateCommand = new DelegateCommand<string>((type) =>
            {
                Validate(type);
            });
            UpdatePasswordCommand = new DelegateCommand(async () =>
            {
                await UpdatePasswordAsync();
            });
        }
        async Task UpdatePasswordAsync()
        {
            // An empty type validates all three fields; nothing is sent unless all of them pass.
            if (Validate(string.Empty))
            {
                IsBusy = true;
                var result = await Task.Run(() => userService.ResetPassword(_email, _password.Value, _confirmPassword.Value, _otp.Value));
                // IsBusy is cleared before the alerts, so the busy indicator is gone while either
                // dialog is showing.
                IsBusy = false;
                if (!result.IsError)
                {
                    await dialogService.DisplayAlertAsync("Success!", result.Result, "OK");
                    // Navigation happens only after the user dismisses the success alert.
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
            _otp = new ValidatableObject<string>();
            _password = new ValidatableObject<string>();
            _confirmPassword = new ValidatableObject<string>();

            _otp.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter OTP" });
            _password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter password" });
            _confirmPassword.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter confirm password" });
            // The lambda reads _password.Value each time the rule runs, so the confirmation is
            // compared against the password as it is at validation time, not when the rule was
            // added.
            _confirmPassword.Validations.Add(new CompareRule<string> 
            { 
                CompareFunction = () => _password.Value, 
                ValidationMessage = "Password does not match" 
            });
        }
        /// <summary>
        /// Each named field ("OTP", "Password", "ConfirmPassword") is checked only when type is
        /// empty or matches it. With a single name the other flags stay false, so the method
        /// returns false. ValidateCommand ignores the return value and calls it only to refresh
        /// that field's validation state.
        /// </summary>
        public bool Validate(string type)
        {
            var isOTPValid = false;
            var isPasswordValid = false;
            var isConfirmPasswordValid = false;

            if (string.IsNullOrEmpty(type) || type == "OTP")
            {
                isOTPValid = _otp.Validate();
            }
            if (string.IsNullOrEmpty(type) || type == "Password")
            {
                isPasswordValid = _password.Validate();
            }
            if (string.IsNullOrEmpty(type) || type == "ConfirmPassword")
            {
                isConfirmPasswordValid = _confirmPassword.Validate();
            }
            return isOTPValid && isPasswordValid && isConfirmPasswordValid;
        }
        public void Initialize(INavigationParameters parameters)
        {
            // A missing key or an empty value leaves _email unchanged.
            if(parameters.ContainsKey("Email"))
            {
                var email = parameters.GetValue<string>("Email");
                if(!string.IsNullOrEmpty(email))
                {
                    _email = email;
                }
            }
        }
    }
}
