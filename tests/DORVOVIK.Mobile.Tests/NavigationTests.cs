/*
 * Walks the app's navigation with the PhoneTest helpers: the start page, every page loading with
 * its view model, and the buttons and back arrows that move between screens. Phone.Do takes a text
 * command and returns null when it succeeds, which several asserts rely on.
 */
using DORVOVIK.Mobile.Views;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace DORVOVIK.Mobile.Tests
{
    public class NavigationTests : PhoneTest
    {
        [Fact]
        public void AppStartsOnTheLanguagePageInANavigationPage()
        {
            Assert.IsType<NavigationPage>(Application.Current.MainPage);
            Assert.IsType<LanguagePage>(Current);
        }

        [Fact]
        public void EveryPageCanBeNavigatedToAndLoadsWithItsViewModel()
        {
            // Pages are opened as if signed in, with an empty token model.
            App.UserToken = new Models.UserTokenModel();
            // Finds every Page type in the Views namespace by reflection; each must bind to the
            // type in the ViewModels namespace named after the page plus "ViewModel".
            var pages = typeof(App).Assembly.GetTypes().Where(t => t.Namespace == "DORVOVIK.Mobile.Views" && t.IsSubclassOf(typeof(Page)));
            foreach (var page in pages)
            {
                Navigate(page.Name);
                Assert.IsType(page, Current);
                var viewModel = typeof(App).Assembly.GetType($"DORVOVIK.Mobile.ViewModels.{page.Name}ViewModel");
                // If no such view model type exists, GetType returns null, and the page's
                // BindingContext must then be null as well.
                Assert.Equal(viewModel, Current.BindingContext?.GetType());
                Phone.Do("back");
            }
        }

        [Fact]
        public void PickingALanguageAndNextShowsTheLoginOrSignUpChoice()
        {
            Assert.Null(Phone.Do("pick Select Your Language: English"));
            Tap("Next");
            Assert.IsType<SelectLoginRegisterPage>(Current);
        }

        [Fact]
        public void TheChoicePageOpensLoginSignUpAndMobileSignUpAndBackReturns()
        {
            // Next works even though no language has been picked.
            Tap("Next");
            Tap("Login");
            Assert.IsType<UserLoginPage>(Current);
            Phone.Do("back");
            Tap("Register");
            Assert.IsType<UserRegisterPage>(Current);
            Tap("left_arrow");
            Tap("Register with Mobile");
            Assert.IsType<UserRegisterWithMobilePage>(Current);
            Phone.Do("back");
            Assert.IsType<SelectLoginRegisterPage>(Current);
        }

        [Fact]
        public void TheLandingPageOpensEachScreenAndTheInformationScreensArrowReturns()
        {
            App.UserToken = new Models.UserTokenModel();
            Navigate("SymptomsCheckerPage");
            var screens = new[] { ("Dashboard", typeof(NewMainPage)), ("My Profile", typeof(ProfilePage)), ("Symptoms", typeof(SymptomsPage)),
                ("Precautions", typeof(PrecautionsPage)), ("Scan Score", typeof(ScanScorePage)), ("Settings", typeof(SettingsPage)) };
            foreach (var (button, page) in screens)
            {
                Tap(button);
                Assert.IsType(page, Current);
                // Dashboard and Profile are left with back; the information screens are left
                // through their left_arrow button.
                Assert.Null(Phone.Do(page == typeof(NewMainPage) || page == typeof(ProfilePage) ? "back" : "tap left_arrow"));
                Assert.IsType<SymptomsCheckerPage>(Current);
            }
        }
    }
}
