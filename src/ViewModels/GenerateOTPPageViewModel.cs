/*
 * Holds the code the user types and checks that it is not blank. It then sends the code, with the
 * mobile number received on navigation, to the user service. A match stores the returned user as
 * App.UserToken and pushes the symptoms checker page; any failure shows the server's message in an
 * alert. A flag keeps repeated taps from sending the code again while a check is awaiting its
 * answer.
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
    /// <summary>
    /// Checks the one-time code sent to the mobile number passed in on navigation, and logs the
    /// user in when it matches.
    /// </summary>
    public class GenerateOTPPageViewModel : ViewModelBase, IInitialize
    {
        private readonly IUserService _userService;
        private readonly IPageDialogService _dialogService;
        /// <summary>
        /// Set for the whole of VerifyOTP so that taps arriving during the await are ignored. It is
        /// cleared at the end whether or not validation passed.
        /// </summary>
        private bool _block;
        private string _mobileNumber;
        /// <summary>
        /// Built in AddValidations before the commands exist, so Validate never sees it null.
        /// </summary>
        private ValidatableObject<string> _otp;

        public ValidatableObject<string> OTP
        {
            get { return _otp; }
            set { SetProperty(ref _otp, value); }
        }

        public DelegateCommand<string> ValidateCommand { get; set; }
        public DelegateCommand VerifyOTPCommand { get; set; }

        public GenerateOTPPageViewModel(INavigationService navService, IUserService userService, IPageDialogService dialogService) : base(navService)
        {
            _userService = userService;
            _dialogService = dialogService;

            AddValidations();

            // The view passes a field name, such as "OTP", to validate just that field as the user
            // edits it.
            ValidateCommand = new DelegateCommand<string>(type => Validate(type));
            VerifyOTPCommand = new DelegateCommand(VerifyOTP);
        }

        private async void VerifyOTP()
        {
            if (!_block)
            {
                _block = true;
                // An empty type validates every field before anything is sent. A blank code never
                // reaches the service and leaves its message on the field.
                if (Validate(string.Empty))
                {
                    IsBusy = true;
                    var result = await Task.Run(() => _userService.VerifyOTP(_mobileNumber, _otp.Value));
                    IsBusy = false;
                    if (!result.IsError)
                    {
                        App.UserToken = result.Result;
                        // A relative name, so the page is pushed onto the current navigation
                        // stack.
                        await navigationService.NavigateAsync("SymptomsCheckerPage");
                    }
                    else
                    {
                        await _dialogService.DisplayAlertAsync("Error!", result?.ResponseException?.ExceptionMessage, "OK");
                    }
                }
                _block = false;
            }
        }
        private void AddValidations()
        {
            _otp = new ValidatableObject<string>();
            _otp.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter OTP" });
        }
        /// <summary>
        /// A null or empty type checks all fields, and "OTP" checks the code. Any other name
        /// returns false without checking anything.
        /// </summary>
        public bool Validate(string type)
        {
            bool isValidOTP = false;
            if (String.IsNullOrEmpty(type) || type == "OTP")
            {
                isValidOTP = _otp.Validate();
            }
            return isValidOTP;
        }

        /// <summary>
        /// If MobileNumber is absent, _mobileNumber stays null and VerifyOTP sends the code without
        /// a number.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("MobileNumber"))
            {
                _mobileNumber = parameters.GetValue<string>("MobileNumber");
            }
        }
    }
}
