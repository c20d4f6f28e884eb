/*
 * Starts the Prism app. RegisterTypes registers every page, the prompt dialog and four services
 * with the container. OnInitialized then builds the XAML and opens the language page inside a
 * navigation page. Prism calls RegisterTypes before OnInitialized, so every name used in
 * navigation must already be registered by the time the first NavigateAsync runs.
 */
using DORVOVIK.Mobile.Models;
using DORVOVIK.Mobile.Services;
using DORVOVIK.Mobile.ViewModels;
using DORVOVIK.Mobile.Views;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;

namespace DORVOVIK.Mobile
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// The signed-in user; each service reads its token when it is built.
        /// </summary>
        public static UserTokenModel UserToken { get; set; }

        /// <summary>
        /// InitializeComponent runs first so the resources declared in App.xaml exist before any
        /// page is built. The path pushes LanguagePage onto a new NavigationPage, and both segments
        /// resolve by their registered names.
        /// </summary>
        protected override async void OnInitialized()
        {
            InitializeComponent();
            await NavigationService.NavigateAsync("NavigationPage/LanguagePage");
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Each page is registered under its type name, and navigation strings use that name as
            // a segment. A page left out here cannot be reached by name.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<LanguagePage>();
            containerRegistry.RegisterForNavigation<SelectLoginRegisterPage>();
            containerRegistry.RegisterForNavigation<UserLoginPage>();
            containerRegistry.RegisterForNavigation<UserRegisterPage>();
            containerRegistry.RegisterForNavigation<UserRegisterWithMobilePage>();
            containerRegistry.RegisterForNavigation<GenerateOTPPage>();
            containerRegistry.RegisterForNavigation<PasswordForgotPage>();
            containerRegistry.RegisterForNavigation<PasswordResetPage>();
            containerRegistry.RegisterForNavigation<SymptomsCheckerPage>();
            containerRegistry.RegisterForNavigation<NewMainPage>();
            containerRegistry.RegisterForNavigation<SymptomsPage>();
            containerRegistry.RegisterForNavigation<PrecautionsPage>();
            containerRegistry.RegisterForNavigation<ScanScorePage>();
            containerRegistry.RegisterForNavigation<SettingsPage>();
            containerRegistry.RegisterForNavigation<ProfilePage>();
            containerRegistry.RegisterForNavigation<ProfileEditPage>();
            containerRegistry.RegisterForNavigation<StatusStatWorldPage>();
            containerRegistry.RegisterForNavigation<ContactsEmergencyPage>();
            // The dialog view is paired with its view model explicitly rather than found through
            // the naming rule.
            containerRegistry.RegisterDialog<PromptDialogPage, PromptDialogPageViewModel>();

            // Register gives a new instance on every resolve, so each view model gets its own
            // service object.
            containerRegistry.Register<IUserService, UserService>();
            containerRegistry.Register<ICoronaStatService, CoronaStatService>();
            containerRegistry.Register<ISharedService, SharedService>();
            containerRegistry.Register<IMessageService, MessageService>();
        }
    }
}
