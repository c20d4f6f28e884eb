using Phone;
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

        protected PhoneTest()
        {
            Phone.Log.Clear();
            Phone.Answers.Clear();
            App.UserToken = null;
            Phone.Start(() => new App());
        }

        protected static Page Current => Phone.CurrentPage;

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
