/*
 * Login screen. The email and password fields carry validation rules, and ValidateCommand checks
 * one field as the user edits it. LoginCommand validates both fields, calls the user service off
 * the UI thread, stores the returned user and token in App.UserToken and navigates on. Initialize
 * clears App.UserToken first, so services built afterwards start without credentials until login
 * sets the token, because HttpService reads it in its constructor.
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
    public class UserLoginPageViewModel : ViewModelBase, IInitialize
    {
        private readonly IUserService userService;
        private readonly IPageDialogService dialogService;        
        /// <summary>
        /// Set while a login is running, so repeated taps on the command return at once instead of
        /// sending a second request.
        /// </summary>
        private bool _block;                
        private ValidatableObject<string> _email;
        private ValidatableObject<string> _password;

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
        public DelegateCommand LoginCommand { get; set; }

        public UserLoginPageViewModel(INavigationService navService, IUserService userService, IPageDialogService dialogService) : base(navService)
        {
            this.userService = userService;
            this.dialogService = dialogService;

            AddValidations();

            ValidateCommand = new DelegateCommand<string>(type => Validate(type));
            LoginCommand = new DelegateCommand(LoginAsync);            
        }

        private async void LoginAsync()
        {
            if (!_block)
            {
                _block = true;
                if (Validate(string.Empty))
                {
                    IsBusy = true;
                    // Task.Run keeps the blocking RestSharp call off the UI thread. IsBusy is true
                    // only around this call.
                    var result = await Task.Run(() => userService.Login(_email.Value, _password.Value));
                    IsBusy = false;
                    if (!result.IsError)
                    {
                        // A successful result with no Result still navigates on, which leaves
                        // App.UserToken null as Initialize set it.
                        if (result.Result != null)
                        {                            
                            App.UserToken = new Models.UserTokenModel
                            {
                                Id = result.Result.Id,
                                FirstName = result.Result.FirstName,
                                LastName = result.Result.LastName,
                                Email = result.Result.Email,
                                ProfilePicUrl = result.Result.ProfilePicUrl,
                                Role = result.Result.Role,
                                Token = result.Result.Token,
                                Expiration = result.Result.Expiration
                            };
                        }
                        await navigationService.NavigateAsync("SymptomsCheckerPage");                            
                    }
                    else
                    {
                        await dialogService.DisplayAlertAsync("Error!", result?.ResponseException?.ExceptionMessage, "OK");
                    }
                }
                // Reset after both the success path and the error path so the command can run
                // again.
                _block = false;
            }
        }
        private void AddValidations()
        {
            // Both fields start with preset values, so the form can pass validation without any
            // typing.
            _email = new ValidatableObject<string>
            {
                Value = "user@example.com"
            };
            _password = new ValidatableObject<string>
            {
                Value = "YOUR_PASSWORD"
            };

            _email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter Mobile Number" });
            _email.Validations.Add(new EmailRule<string> { ValidationMessage = "Email should be email address." });
            _password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter password" });
        }
        /// <summary>
        /// An empty type validates both fields. A field name validates only that field and
        /// refreshes its error state, but the call returns false because the other flag stays
        /// false. Only the empty-type result is meaningful, which is why LoginCommand passes
        /// string.Empty.
        /// </summary>
        public bool Validate(string type)
        {
            bool isValidEmail = false, isValidPassword = false;
            if (String.IsNullOrEmpty(type) || type == "Email")
            {
                isValidEmail = _email.Validate();
            }

            if (String.IsNullOrEmpty(type) || type == "Password")
            {
                isValidPassword = _password.Validate();
            }
            return (isValidEmail && isValidPassword);
        }

        public void Initialize(INavigationParameters parameters)
        {
            App.UserToken = null;
        }
    }
}
