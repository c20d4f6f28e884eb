/*
 * First step of phone sign-up. The single mobile number field must not be empty. RegisterCommand
 * then sends it to the user service off the UI thread, shows the server's message and opens
 * GenerateOTPPage with the number passed as the MobileNumber navigation parameter. A flag keeps
 * the command from running twice at once.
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
    public class UserRegisterWithMobilePageViewModel : ViewModelBase
    {
        private readonly IUserService _userService;
        private readonly IPageDialogService _dialogService;
        /// <summary>
        /// True while Register is running; a second tap during that time returns without doing
        /// anything.
        /// </summary>
        private bool _block;
        private ValidatableObject<string> _mobileNumber;

        public ValidatableObject<string> MobileNumber
        {
            get { return _mobileNumber; }
            set { SetProperty(ref _mobileNumber, value); }
        }

        public DelegateCommand<string> ValidateCommand { get; set; }
        public DelegateCommand RegisterCommand { get; set; }

        public UserRegisterWithMobilePageViewModel(INavigationService navService, IUserService userService, IPageDialogService dialogService) : base(navService)
        {
            _userService = userService;
            _dialogService = dialogService;

            AddValidations();

            ValidateCommand = new DelegateCommand<string>(type => Validate(type));
            RegisterCommand = new DelegateCommand(Register);
        }

        private async void Register()
        {
            if (!_block)
            {
                _block = true;
                if (Validate(string.Empty))
                {
                    IsBusy = true;
                    Models.ApiResult result = await Task.Run(() => _userService.RegisterWithMobile(_mobileNumber.Value));
                    IsBusy = false;
                    if (!result.IsError)
                    {
                        await _dialogService.DisplayAlertAsync("Success!", result.Result, "OK");
                        // The tuple becomes a navigation parameter keyed "MobileNumber", so the
                        // receiving page must read that exact key to get the number just
                        // registered.
                        await navigationService.NavigateAsync("GenerateOTPPage", ("MobileNumber", _mobileNumber.Value));
                    }
                    else
                    {
                        await _dialogService.DisplayAlertAsync("Error!", result?.ResponseException?.ExceptionMessage, "OK");
                    }
                }
                // Reached on every path that returns normally, which frees the command for the
                // next tap.
                _block = false;
            }
        }
        private void AddValidations()
        {
            _mobileNumber = new ValidatableObject<string>();
            _mobileNumber.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter Mobile Number" });
        }
        public bool Validate(string type)
        {
            bool isValidMobileNumber = false;
            if (String.IsNullOrEmpty(type) || type == "MobileNumber")
            {
                isValidMobileNumber = _mobileNumber.Validate();
            }
            // Here the single flag is the whole result, so a call with "MobileNumber" also returns
            // the real outcome, unlike the screens with several fields.
            return isValidMobileNumber;
        }

    }
}
