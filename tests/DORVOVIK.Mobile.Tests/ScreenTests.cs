/*
 * Exercises single screens through the PhoneTest helpers: profile loading, photo change and list
 * editing, profile editing, world statistics, the dashboard's doctor list and share, and the
 * prompt dialog. Phone.Answers queues replies that the app's prompts take in order.
 * WhileServerIsDown runs its callback with the server unreachable. Phone.Loop.Run runs a call on
 * the app's loop, so view model methods and dialogs can be invoked directly.
 */
using DORVOVIK.Mobile.Framework.Helpers;
using DORVOVIK.Mobile.Services;
using DORVOVIK.Mobile.ViewModels;
using DORVOVIK.Mobile.Views;
using Prism.Services.Dialogs;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace DORVOVIK.Mobile.Tests
{
    public class ScreenTests : PhoneTest
    {
        [Fact]
        public void ProfileLoadsChangesItsPhotoAndEditsItsLists()
        {
            SignIn("pia@profile.example");
            Navigate("SymptomsCheckerPage");
            Tap("My Profile");
            var profile = ViewModel<ProfilePageViewModel>();
            Assert.Equal("pia@profile.example", profile.UserProfile.Email);

            // The Camera choice ends in the no-camera alert.
            Phone.Answers.Enqueue("Camera");
            Tap("Change Photo");
            Assert.Equal("ALERT No Camera | :( No camera available.", Phone.Log.Last());

            // Writes a three-byte file with a .png name; the gallery choice is answered next with
            // its path.
            var picture = Path.GetTempFileName() + ".png";
            File.WriteAllBytes(picture, new byte[] { 1, 2, 3 });
            Phone.Answers.Enqueue("Gallery");
            Phone.Answers.Enqueue(picture);
            Tap("Change Photo");
            Assert.Equal("ALERT Success! | Profile picture updated", Phone.Log.Last());
            Assert.EndsWith(".png", profile.UserProfile.ProfilePicUrl);
            // App.UserToken must carry the same new URL as the profile.
            Assert.Equal(profile.UserProfile.ProfilePicUrl, App.UserToken.ProfilePicUrl);

            Type("Diagnosis", "a, b, c");
            // Tapping an item of the comma list removes it, so "a, b, c" without "b" becomes "a,
            // c".
            Tap("b");
            Assert.Equal("a, c", profile.Diagnosis);
        }

        [Fact]
        public void PhotoUploadAndEditAfterAFailedProfileLoadStillRun()
        {
            SignIn("pat@profile.example");
            // The profile is opened while the server is down, so UserProfile stays null.
            WhileServerIsDown(() => Navigate("ProfilePage"));
            Assert.Null(ViewModel<ProfilePageViewModel>().UserProfile);

            var picture = Path.GetTempFileName() + ".png";
            File.WriteAllBytes(picture, new byte[] { 1 });
            // Clearing the log means the next Last() is the upload's own alert.
            Phone.Log.Clear();
            Phone.Answers.Enqueue("Gallery");
            Phone.Answers.Enqueue(picture);
            Tap("Change Photo");
            Assert.StartsWith("ALERT Error! | ", Phone.Log.Last());
            // The failed upload must still end with IsBusy false, and Edit Profile must still open
            // with its country list.
            Assert.False(ViewModel<ProfilePageViewModel>().IsBusy);

            Tap("Edit Profile");
            Assert.NotEmpty(ViewModel<ProfileEditPageViewModel>().CountryList);
        }

        [Fact]
        public void RemovingAnItemTrimsDropsBlanksAndTakesOnlyTheFirstMatch()
        {
            SignIn("rob@profile.example");
            Navigate("ProfilePage");
            var profile = ViewModel<ProfilePageViewModel>();
            profile.Procedure = "a, b,,c, b";
            // Worked case: the items are "a", "b", "", "c", "b"; the blank is dropped, " b" is
            // trimmed and matches only the first "b", and the rest are joined with ", ".
            profile.RemoveProcedureCommand.Execute(" b");
            Assert.Equal("a, c, b", profile.Procedure);
        }

        [Fact]
        public void EditProfileIsFilledFromTheProfileAndUpdatesIt()
        {
            var user = SignIn("eve@profile.example");
            // Seeds the profile through the service; the ids 3, 5 and 7 must come through the edit
            // below unchanged.
            Assert.False(new UserService().UpdateProfile(user.Id, "Eve Stone", 30, "F", "1 Main St", 3, 5, 7, "12345").IsError);
            Navigate("ProfilePage");
            Tap("Edit Profile");
            var edit = ViewModel<ProfileEditPageViewModel>();
            Assert.Equal("Eve Stone", edit.FullName.Value);
            Assert.Equal("F", edit.Gender.Value);
            Assert.NotEmpty(edit.CountryList);
            Assert.NotEmpty(edit.StateList);
            Assert.NotEmpty(edit.CityList);

            // An empty name fails validation, and Update then stays on the edit page.
            Type("Full Name", "");
            Assert.False(edit.FullName.IsValid);
            Tap("Update");
            Assert.IsType<ProfileEditPage>(Current);

            Type("Full Name", "Eve Rivers");
            Type("Address", "2 High St");
            Tap("Update");
            Assert.Equal("ALERT Success! | Profile updated", Phone.Log.Last());
            Assert.IsType<ProfilePage>(Current);
            Assert.Equal("Eve Rivers", ViewModel<ProfilePageViewModel>().UserProfile.FullName);
            Assert.Equal("2 High St", ViewModel<ProfilePageViewModel>().UserProfile.Address);
            var saved = ViewModel<ProfilePageViewModel>().UserProfile;
            // Only the name and address were typed, so the seeded country, state and city ids must
            // come back as 3, 5 and 7.
            Assert.Equal((3, 5, 7), (saved.CountryId, saved.StateId, saved.CityId));
        }

        [Fact]
        public void WorldFiguresListEachCountryWithTheirSumsAndShowAnErrorWhenTheServerIsDown()
        {
            Navigate("NewMainPage");
            Tap("right_arrow");
            var world = ViewModel<StatusStatWorldPageViewModel>();
            Assert.NotEmpty(world.CoronaStatList);
            // The totals shown are sums over the country list.
            Assert.Equal(world.CoronaStatList.Sum(c => c.TotalCases), world.Total);
            Assert.Equal(world.CoronaStatList.Sum(c => c.TotalDeaths), world.Death);
            Assert.Equal(world.CoronaStatList.Sum(c => c.TotalRecovered), world.Recovered);
            var count = world.CoronaStatList.Count;
            // Running OnAppearing again must not add duplicate rows.
            Phone.Loop.Run(world.OnAppearing);
            Assert.Equal(count, world.CoronaStatList.Count);
            Phone.Do("back");

            // With the server down, the page shows an error alert and an empty list.
            WhileServerIsDown(() =>
            {
                Tap("right_arrow");
                Assert.StartsWith("ALERT Error! | ", Phone.Log.Last());
                Assert.Empty(ViewModel<StatusStatWorldPageViewModel>().CoronaStatList);
            });
        }

        [Fact]
        public void DashboardOpensTheDoctorListAndSharesTheAppsAddress()
        {
            Navigate("NewMainPage");
            Tap("Need Virtual Consltation");
            // The doctor list must hold the service's names in the same order.
            Assert.Equal(new SharedService().GetDoctorList().Result.Select(d => d.Name), ViewModel<ContactsEmergencyPageViewModel>().DoctorList.Select(d => d.Name));
            Phone.Do("back");

            Tap("Help Someone You Know");
            // Sharing sends the base URL with "api/" removed.
            Assert.Equal($"SHARE Health Checkup | {HttpService.BaseUrl.Replace("api/", "")}", Phone.Log.Last());
        }

        [Fact]
        public void PromptDialogReturnsTheTextTyped()
        {
            PromptDialogResult result = null;
            var dialogs = ((App)Application.Current).Container.Resolve<IDialogService>();
            // The dialog's closing callback stores the PromptDialogResult, and Type and Tap then
            // act on the dialog while it is open.
            Phone.Loop.Run(() => dialogs.ShowDialog("PromptDialogPage",
                new DialogParameters { { "config", new PromptDialogConfig { Title = "Note", PromptType = PromptType.Editor } } },
                r => result = r.Parameters.GetValue<PromptDialogResult>("result")));
            Type("Text", "feeling better");
            Tap("OK");
            Assert.True(result.OK);
            Assert.Equal("feeling better", result.Text);
            // After OK the dialog is gone and the start page is current again.
            Assert.IsType<LanguagePage>(Current);
        }
    }
}
