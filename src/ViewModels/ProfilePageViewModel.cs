/*
 * Shows the signed-in user's profile. It reloads the profile from the user service every time the
 * page is navigated to and copies changed name, email and picture fields into App.UserToken.
 * EditProfile opens the edit page modally with the current profile; _block stops repeated taps
 * from pushing it twice until the next OnNavigatedTo clears the flag. UploadProfileImage lets the
 * user take or pick a photo, uploads its file path and reloads the profile on success. The remove
 * commands drop one entry from the comma-separated Diagnosis or Procedure strings.
 */
using DORVOVIK.Mobile.Models;
using DORVOVIK.Mobile.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DORVOVIK.Mobile.ViewModels
{
    public class ProfilePageViewModel : ViewModelBase, INavigationAware
    {
        private readonly IPageDialogService _dialogService;
        private readonly IUserService _userService;
        /// <summary>
        /// True from the first EditProfile navigation until OnNavigatedTo finishes its reload;
        /// while it is set, further edit requests are ignored.
        /// </summary>
        private bool _block;
        private UserProfileModel _userProfile;
        public UserProfileModel UserProfile
        {
            get => _userProfile;
            set => SetProperty(ref _userProfile, value);
        }
        /// <summary>
        /// Diagnosis and Procedure hold comma-separated entries. They start empty and change here
        /// only through the remove commands.
        /// </summary>
        private string _diagnosis = string.Empty;
        public string Diagnosis
        {
            get => _diagnosis;
            set => SetProperty(ref _diagnosis, value);
        }

        private string _procedures = string.Empty;

        public string Procedure
        {
            get => _procedures;
            set => SetProperty(ref _procedures, value);
        }

        public DelegateCommand UploadProfileImageCommand { get; set; }
        public DelegateCommand EditProfileCommand { get; set; }
        public DelegateCommand<string> RemoveDiagnosisCommand { get; set; }
        public DelegateCommand<string> RemoveProcedureCommand { get; set; }

        public ProfilePageViewModel(INavigationService nav,
                                    IPageDialogService dialogService,
                                    IUserService userService) : base(nav)
        {
            _dialogService = dialogService;
            _userService = userService;
            Title = "My Profile";
            UploadProfileImageCommand = new DelegateCommand(async () => await UploadProfileImage());
            EditProfileCommand = new DelegateCommand(EditProfile);
            RemoveDiagnosisCommand = new DelegateCommand<string>(RemoveDiagnosis);
            RemoveProcedureCommand = new DelegateCommand<string>(RemoveProcedure);
        }

        /// <summary>
        /// This is async void, so navigation errors are not observed by the command. The flag is
        /// set before awaiting, so a second tap during navigation returns at once.
        /// </summary>
        private async void EditProfile()
        {
            if(!_block)
            {
                _block = true;
                await navigationService.NavigateAsync("ProfileEditPage", 
                    new NavigationParameters 
                    { 
                        { "userProfile", UserProfile }, 
                        { "useModalNavigation", true } 
                    });
            }
        }

        /// <summary>
        /// Splits on commas, trims each part, drops empty ones, removes the first entry equal to
        /// the trimmed item (case-sensitive), and rejoins with ", ". For example, "Asthma,
        /// Flu,,Cough" with item " Flu" becomes "Asthma, Cough". An item that is not found still
        /// normalises the spacing, and a null or empty item changes nothing.
        /// </summary>
        private void RemoveProcedure(string item)
        {
            if (!string.IsNullOrEmpty(item))
            {
                var procedures = _procedures.Split(',')
                                         .Select(i => i.Trim())
                                         .Where(i => i != string.Empty)
                                         .ToList();
                procedures.Remove(item.Trim());
                Procedure = string.Join(", ", procedures.ToArray());
            }
        }

        /// <summary>
        /// Works like RemoveProcedure, on the Diagnosis string.
        /// </summary>
        private void RemoveDiagnosis(string item)
        {
            if (!string.IsNullOrEmpty(item))
            {
                var diagnosis = _diagnosis.Split(',')
                                          .Select(i => i.Trim())
                                          .Where(i => i != string.Empty)
                                          .ToList();
                diagnosis.Remove(item.Trim());
                Diagnosis = string.Join(", ", diagnosis.ToArray());
            }
        }

        private async Task UploadProfileImage()
        {
            // Returns the text of the tapped button. Cancel or dismissal matches neither branch,
            // so file stays null and the method returns before uploading.
            var action = await _dialogService
                .DisplayActionSheetAsync("Pick picture from?",
                                         "Cancel",
                                         null,
                                         "Camera", "Gallery");

            MediaFile file = null;
            if (action == "Camera")
            {
                // Initialize runs before the camera checks, so the availability flags are read
                // after the plugin is set up.
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await _dialogService.DisplayAlertAsync("No Camera", ":( No camera available.", "OK");
                    return;
                }

                file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 2000,
                    DefaultCamera = CameraDevice.Front,
                    AllowCropping = true
                });
                // A null file means the capture was cancelled; nothing is uploaded.
                if (file == null)
                    return;
            }
            else if (action == "Gallery")
            {
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await _dialogService.DisplayAlertAsync("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                    return;
                }
                file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Medium
                });
                // A null file means the user backed out of the picker.
                if (file == null)
                    return;
            }
            if (file == null)
                return;
            IsBusy = true;
            // Uses the loaded profile's id, or the signed-in user's when no profile has loaded.
            var result = await Task.Run(() => _userService.UploadProfilePicture(_userProfile?.Id ?? App.UserToken.Id, file.Path));
            IsBusy = false;

            // On success the profile is reloaded, so UserProfile and App.UserToken pick up the new
            // picture URL.
            if (!result.IsError)
            {
                await _dialogService.DisplayAlertAsync("Success!", result.Result, "OK");
                await LoadProfile();
            }
            else
            {
                await _dialogService.DisplayAlertAsync("Error!", result?.ResponseException?.ExceptionMessage, "OK");
            }
        }
        /// <summary>
        /// Fetches on a worker thread. A successful but null result leaves UserProfile and the
        /// token as they were. Each token field is written only when it differs from the loaded
        /// profile.
        /// </summary>
        private async Task LoadProfile()
        {
            IsBusy = true;
            var result = await Task.Run(()
                                        => _userService.GetProfile());
            IsBusy = false;

            if (!result.IsError)
            {
                if (result.Result != null)
                {
                    UserProfile = result.Result;
                    if (App.UserToken.ProfilePicUrl != _userProfile.ProfilePicUrl)
                    {
                        App.UserToken.ProfilePicUrl = _userProfile.ProfilePicUrl;
                    }
                    if (App.UserToken.FirstName != _userProfile.FirstName)
                    {
                        App.UserToken.FirstName = _userProfile.FirstName;
                    }
                    if (App.UserToken.LastName != _userProfile.LastName)
                    {
                        App.UserToken.LastName = _userProfile.LastName;
                    }
                    if (App.UserToken.Email != _userProfile.Email)
                    {
                        App.UserToken.Email = _userProfile.Email;
                    }
                    if (App.UserToken.FullName != _userProfile.FullName)
                    {
                        App.UserToken.FullName = _userProfile.FullName;
                    }
                }
            }
            else
            {
                await _dialogService.DisplayAlertAsync("Error!", result?.ResponseException?.ExceptionMessage, "OK");
            }
        }

        /// <summary>
        /// This is async void and runs on every navigation to this page, including the return from
        /// the edit page, so edits show after going back. _block is cleared only after the load
        /// finishes, so editing stays blocked during the reload.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            await LoadProfile();
            _block = false;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }
    }
}
