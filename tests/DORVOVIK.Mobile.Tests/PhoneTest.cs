using DORVOVIK.Mobile.Models;
using DORVOVIK.Mobile.Services;
using Phone;
using System;
using System.Linq;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DORVOVIK.Mobile.Tests
{
    /// <summary>
    /// Base of the tests that run the app on the phone stand-in: each test starts a new App.
    /// </summary>
    public abstract class PhoneTest
    {
        protected static Handset Phone => Handset.Current;

        static PhoneTest()
        {
            var server = BackEndStandIn.Server.Build(new[] { "--urls", "http://127.0.0.1:0" });
            server.StartAsync().Wait();
            Environment.SetEnvironmentVariable("API_BASE_URL", server.Urls.First() + "/api/");
        }

        protected PhoneTest()
        {
            Phone.Log.Clear();
            Phone.Answers.Clear();
            App.UserToken = null;
            Phone.Start(() => new App());
        }

        protected static Page Current => Phone.CurrentPage;

        /// <summary>
        /// Signs a new user up and logs in through the app's own service, as the login page does.
        /// </summary>
        protected static UserTokenModel SignIn(string email, string password = "secret1")
        {
            Assert.False(new UserService().Register("Test", "User", email, password).IsError);
            return App.UserToken = new UserService().Login(email, password).Result;
        }

        /// <summary>
        /// Runs the action with the services built in it pointed at a port where no server listens.
        /// </summary>
        protected static void WhileServerIsDown(Action action)
        {
            var address = Environment.GetEnvironmentVariable("API_BASE_URL");
            Environment.SetEnvironmentVariable("API_BASE_URL", "http://127.0.0.1:9/api/");
            try
            {
                action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("API_BASE_URL", address);
            }
        }

        protected static T ViewModel<T>() => (T)Current.BindingContext;

        protected static void Tap(string name) => Assert.Null(Phone.Do("tap " + name));

        protected static void Type(string placeholder, string text) => Assert.Null(Phone.Do($"type {placeholder}: {text}"));

        protected static void Navigate(string name, params (string, object)[] parameters)
        {
            var navigation = PageNavigationService.GetNavigationService(Current);
            Phone.Loop.Run(async () => Assert.True((await navigation.NavigateAsync(name, parameters)).Success));
        }
    }
}
