/*
 * Edits the user's profile. Initialize fills the validated fields from a passed profile, then
 * loads the country, city and state lists in that order. The validated fields are built by
 * AddValidations in the constructor before any command exists. UpdateAsync validates the four
 * required text fields and sends them with the stored id and the other values to the user service.
 * Each load and the update set the shared IsBusy flag around a background call and show the
 * service's error message in an alert on failure. A successful update shows the server message and
 * navigates back.
 */
using DORVOVIK.Mobile.Framework.Helpers;
using DORVOVIK.Mobile.Framework.Validations;
using DORVOVIK.Mobile.Models;
using DORVOVIK.Mobile.Services;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace DORVOVIK.Mobile.ViewModels
{
    public class ProfileEditPageViewModel : ViewModelBase, IInitialize
    {
        private readonly IUserService _userService;
        private readonly IPageDialogService _dialogService;

        /// <summary>
        /// Country, state and city ids come from the passed profile and nothing shown here changes
        /// them, so the update sends them back as they were.
        /// </summary>
        private int _id;
        /// <summary>
        /// Copied from the passed profile and sent back unchanged; nothing here validates or edits
        /// it.
        /// </summary>
        private int _age;
        private int _countryId;
        private int _stateId;
        private int _cityId;
        /// <summary>
        /// The three lists start empty and are filled only by the loads in Initialize. AddRange
        /// appends, so running a load again on the same instance adds the entries a second time.
        /// </summary>
        public ObservableRangeCollection<CountryListModel> CountryList { get; private set; }
        public ObservableRangeCollection<StateListModel> StateList { get; private set; }
        public ObservableRangeCollection<CityListModel> CityList { get; private set; }

        private ValidatableObject<string> _fullName;
        public ValidatableObject<string> FullName
        {
            get => _fullName;
            set => SetProperty(ref _fullName, value);
        }

        private ValidatableObject<string> _firstName;
        public ValidatableObject<string> FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        private ValidatableObject<string> _address;
        public ValidatableObject<string> Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        private ValidatableObject<string> _gender;
        public ValidatableObject<string> Gender
        {
            get => _gender;
            set => SetProperty(ref _gender, value);
        }

        private ValidatableObject<string> _zipCode;
        public ValidatableObject<string> ZipCode
        {
            get => _zipCode;
            set => SetProperty(ref _zipCode, value);
        }

        public DelegateCommand AddDiagnosisCommand { get; set; }
        public DelegateCommand AddProcedureCommand { get; set; }
        public DelegateCommand<string> RemoveDiagnosisCommand { get; set; }
        public DelegateCommand<string> RemoveProcedureCommand { get; set; }

        public DelegateCommand<string> ValidateCommand { get; set; }
        public DelegateCommand UpdateCommand { get; set; }
        public DelegateCommand ShowDateCommand { get; set; }
        public ProfileEditPageViewModel(INavigationService navService, 
            IUserService userService,
            IPageDialogService dialogService) : base(navService)
        {
            _userService = userService;
            _dialogService = dialogService;

            // Must run before the commands are created, since Validate dereferences the fields it
            // builds.
            AddValidations();
            CountryList = new ObservableRangeCollection<CountryListModel>();
            StateList = new ObservableRangeCollection<StateListModel>();
            CityList = new ObservableRangeCollection<CityListModel>();

            ValidateCommand = new DelegateCommand<string>((type) =>
            {
                Validate(type);
            });
            UpdateCommand = new DelegateCommand(async () => await UpdateAsync());
        }

        /// <summary>
        /// Sends nothing unless all four required fields pass. The service call runs on a worker
        /// thread, and IsBusy covers only that call.
        /// </summary>
        async Task UpdateAsync()
        {
            if (Validate(string.Empty))
            {
                IsBusy = true;
                var result = await Task.Run(()
                                            => _userService.UpdateProfile(_id,
                                            _fullName.Value, _age, _gender.Value,
                                            _address.Value, _countryId,
                                            _stateId, _cityId, _zipCode.Value));
                IsBusy = false;

                if (!result.IsError)
                {
                    await _dialogService.DisplayAlertAsync("Success!", result.Result, "OK");
                    // GoBackAsync returns to the previous page. When that is the profile page, its
                    // OnNavigatedTo reloads the profile so the update shows.
                    await navigationService.GoBackAsync();
                }
                else
                {
                    await _dialogService.DisplayAlertAsync("Error!", result?.ResponseException?.ExceptionMessage, "OK");
                }
            }
        }

        /// <summary>
        /// Each of the four fields gets a single not-empty rule; age and the location ids are not
        /// validated.
        /// </summary>
        private void AddValidations()
        {
            _fullName = new ValidatableObject<string>();
            _address = new ValidatableObject<string>();
            _gender = new ValidatableObject<string>();
            _zipCode = new ValidatableObject<string>();

            _fullName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter Full Name" });
            _address.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter your Address" });
            _gender.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter your Gender" });
            _zipCode.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Please enter phone ZipCode" });
        }

        /// <summary>
        /// The accepted names are "FullName", "Address", "Gender" and "ZipCode"; a null or empty
        /// type checks all four. A single name leaves the other flags false, so the return is true
        /// only for a full check, and ValidateCommand discards it.
        /// </summary>
        public bool Validate(string type)
        {
            var isFullName = false;
            var isAddress = false;
            var isGender = false;
            var isZipCode = false;

            if (string.IsNullOrEmpty(type) || type == "FullName")
            {
                isFullName = _fullName.Validate();
            }
            if (string.IsNullOrEmpty(type) || type == "Address")
            {
                isAddress = _address.Validate();
            }
            if (string.IsNullOrEmpty(type) || type == "Gender")
            {
                isGender = _gender.Validate();
            }
            if (string.IsNullOrEmpty(type) || type == "ZipCode")
            {
                isZipCode = _zipCode.Validate();
            }
            return isFullName && isAddress && isGender && isZipCode;
        }

        /// <summary>
        /// Fetches all countries on a worker thread. On success the items are appended with an Add
        /// notification; on failure the error message is shown and the list is left as it was.
        /// </summary>
        async Task LoadCountryListAsync()
        {
            IsBusy = true;
            var result = await Task.Run(()
                                        => _userService.GetCountryList());
            IsBusy = false;

            if (!result.IsError)
            {
                CountryList.AddRange(result.Result, NotifyCollectionChangedAction.Add);
            }
            else
            {
                await _dialogService.DisplayAlertAsync("Error!", result?.ResponseException?.ExceptionMessage, "OK");
            }
        }
        /// <summary>
        /// Same pattern as LoadCountryListAsync. GetStateList takes no country argument, so the
        /// whole state list is fetched.
        /// </summary>
        async Task LoadStateListAsync()
        {
            IsBusy = true;
            var result = await Task.Run(()
                                        => _userService.GetStateList());
            IsBusy = false;

            if (!result.IsError)
            {
                StateList.AddRange(result.Result, NotifyCollectionChangedAction.Add);
            }
            else
            {
                await _dialogService.DisplayAlertAsync("Error!", result?.ResponseException?.ExceptionMessage, "OK");
            }
        }
        /// <summary>
        /// Same pattern for cities. GetCityList takes no state argument, so the whole list is
        /// fetched.
        /// </summary>
        async Task LoadCityListAsync()
        {
            IsBusy = true;
            var result = await Task.Run(()
                                        => _userService.GetCityList());
            IsBusy = false;

            if (!result.IsError)
            {
                CityList.AddRange(result.Result, NotifyCollectionChangedAction.Add);
            }
            else
            {
                await _dialogService.DisplayAlertAsync("Error!", result?.ResponseException?.ExceptionMessage, "OK");
            }
        }
        /// <summary>
        /// async void: exceptions from the loads are not observed by the caller. The id defaults to
        /// the signed-in user and is replaced by the passed profile's id when one is given and not null.
        /// </summary>
        public async void Initialize(INavigationParameters parameters)
        {
            _id = App.UserToken.Id;
            // When no profile object is passed, the pattern match fails. The text fields then stay
            // empty and age and the location ids stay zero, so an update fails validation until
            // the user fills the fields.
            if(parameters.GetValue<UserProfileModel>("userProfile") is UserProfileModel userProfile)
            {
                _id = userProfile.Id;
                _fullName.Value = userProfile.FullName;
                _gender.Value = userProfile.Gender;
                _age = userProfile.Age;
                _address.Value = userProfile.Address;
                _zipCode.Value = userProfile.ZipCode;
                _countryId = userProfile.CountryId;
                _stateId = userProfile.StateId;
                _cityId = userProfile.CityId;
            }
            // The three loads run one after another, each setting and clearing IsBusy. A failed
            // load shows its alert and the next one still runs, but an exception thrown from one
            // ends Initialize there.
            await LoadCountryListAsync();
            await LoadCityListAsync();
            await LoadStateListAsync();
        }
    }
}
