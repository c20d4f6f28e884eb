/*
 * Drives the account screens end to end through the PhoneTest helpers. Each test types into
 * labelled fields and taps buttons, then checks the last Phone.Log entry (written as "ALERT title
 * | message"), the current page and its view model. Server.LastCode exposes the code issued for an
 * address, so a test can enter a wrong code and then the right one. SignIn creates and signs in a
 * user and sets App.UserToken, which later service calls carry, so calling it again switches the
 * caller. Service classes are also called directly to seed or check server state.
 */
using BackEndStandIn;
using DORVOVIK.Mobile.Services;
using DORVOVIK.Mobile.ViewModels;
using DORVOVIK.Mobile.Views;
using Microsoft.AspNetCore.SignalR.Client;
using Models = DORVOVIK.Mobile.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace DORVOVIK.Mobile.Tests
{
    public class AccountTests : PhoneTest
    {
        [Fact]
        public void SignUpByEmailChecksFieldsShowsTheServersAnswerAndRefusesTheSameEmail()
        {
            Navigate("UserRegisterPage");
            Tap("Submit");
            // Submitting the empty form fails field validation and writes nothing to the log, so
            // no alert is shown.
            Assert.False(ViewModel<UserRegisterPageViewModel>().FirstName.IsValid);
            Assert.Empty(Phone.Log);

            Type("Full Name", "Jane");
            // The address typed into the field labelled Mobile Number is what the server treats as
            // the e-mail, as the duplicate check further down shows.
            Type("Mobile Number", "jane@signup.example");
            Type("OTP", "secret1");
            Tap("Submit");
            Assert.Equal("ALERT Welcome! | Registration successful. Please log in.", Phone.Log.Last());
            Assert.IsType<UserLoginPage>(Current);

            Navigate("UserRegisterPage");
            Type("Full Name", "Jane");
            Type("Mobile Number", "jane@signup.example");
            Type("OTP", "secret1");
            Tap("Submit");
            Assert.Equal("ALERT Error! | Email is already registered", Phone.Log.Last());
            Assert.IsType<UserRegisterPage>(Current);
        }

        [Fact]
        public void LogInRefusesAWrongPasswordThenSetsTheTokenThatLaterCallsCarry()
        {
            // Registers the account directly through UserService, so only the login page itself is
            // exercised; the second argument is left empty.
            Assert.False(new UserService().Register("Lee", "", "lee@login.example", "secret1").IsError);
            Navigate("UserLoginPage");
            Type("Mobile Number", "lee@login.example");
            Type("Password", "wrong");
            Tap("Log In");
            Assert.Equal("ALERT Error! | Invalid email or password", Phone.Log.Last());
            Assert.Null(App.UserToken);

            Type("Password", "secret1");
            Tap("Log In");
            Assert.IsType<SymptomsCheckerPage>(Current);
            Assert.Equal("lee@login.example", App.UserToken.Email);
            // GetProfile answering with the same e-mail shows that later calls carry the token set
            // at login.
            Assert.Equal("lee@login.example", new UserService().GetProfile().Result.Email);
        }

        [Fact]
        public void ForgottenPasswordIsResetWithTheCodeSentAndTheNewPasswordLogsIn()
        {
            SignIn("kim@reset.example");
            Navigate("PasswordForgotPage");
            Type("Email", "kim@reset.example");
            Tap("Send reset link");
            Assert.Equal("ALERT Success! | A reset code has been sent to kim@reset.example", Phone.Log.Last());
            Assert.IsType<PasswordResetPage>(Current);

            // Picks a code sure to differ from the one issued: if the real code is "0000" it types
            // "1111", otherwise "0000".
            Type("OTP", "0000" == Server.LastCode("kim@reset.example") ? "1111" : "0000");
            Type("Password", "changed1");
            Type("Confirm Password", "other");
            // The mismatch is caught by the ConfirmPassword rule before any button is tapped.
            Assert.False(ViewModel<PasswordResetPageViewModel>().ConfirmPassword.IsValid);
            Type("Confirm Password", "changed1");
            Tap("Update Password");
            // With every field valid, the wrong code reaches the server and comes back as an error
            // alert.
            Assert.Equal("ALERT Error! | Invalid or expired OTP", Phone.Log.Last());

            Type("OTP", Server.LastCode("kim@reset.example"));
            Tap("Update Password");
            Assert.Equal("ALERT Success! | Password has been reset", Phone.Log.Last());
            Assert.IsType<UserLoginPage>(Current);
            Assert.False(new UserService().Login("kim@reset.example", "changed1").IsError);
        }

        [Fact]
        public void SignUpByMobileTakesDigitsSendsACodeAndTheRightCodeLogsIn()
        {
            Navigate("UserRegisterWithMobilePage");
            Type("Mobile Number", "5550001x");
            // The trailing letter is dropped, leaving only digits in the bound value.
            Assert.Equal("5550001", ViewModel<UserRegisterWithMobilePageViewModel>().MobileNumber.Value);
            Tap("Continue");
            Assert.Equal("ALERT Success! | OTP sent to 5550001", Phone.Log.Last());
            Assert.IsType<GenerateOTPPage>(Current);

            Tap("Finish");
            Assert.False(ViewModel<GenerateOTPPageViewModel>().OTP.IsValid);
            var code = Server.LastCode("5550001");
            // Same choice as in the reset test: types "1001" when the issued code is "1000",
            // otherwise "1000", so the first try is always wrong.
            Type("OTP", code == "1000" ? "1001" : "1000");
            Tap("Finish");
            Assert.Equal("ALERT Error! | Invalid or expired OTP", Phone.Log.Last());
            Assert.IsType<GenerateOTPPage>(Current);

            Type("OTP", code);
            Tap("Finish");
            Assert.IsType<SymptomsCheckerPage>(Current);
            // After sign-up by mobile, the token's FullName holds the number.
            Assert.Equal("5550001", App.UserToken.FullName);
        }

        [Fact]
        public void SharedServiceListsReferenceDataAndSearchFilters()
        {
            var shared = new SharedService();
            Assert.NotEmpty(shared.GetDoctorList().Result);
            // An empty search returns the full list, and its first entry's code is used as the
            // filter below.
            var diagnoses = shared.GetDiagnosisCodeList("").Result.ToList();
            var first = diagnoses.First();
            // Each filtered entry must contain the search text in its code or description,
            // ignoring case, and the filtered list must be strictly shorter, so the data needs at
            // least one entry that does not match.
            Assert.All(shared.GetDiagnosisCodeList(first.Code).Result, d => Assert.Contains(first.Code, d.Code + d.Description, StringComparison.OrdinalIgnoreCase));
            Assert.True(shared.GetDiagnosisCodeList(first.Code).Result.Count() < diagnoses.Count);
            // The favourite list must hold exactly the favourites of the full list, in the same
            // order.
            Assert.Equal(diagnoses.Where(d => d.IsFavourite).Select(d => d.Code), shared.GetFavouriteDiagnosisCodeList().Result.Select(d => d.Code));
            var procedures = shared.GetProcedureCodeList(null).Result.ToList();
            // A null search lists everything; searching by the second code must match exactly one
            // procedure, so at least two must exist.
            Assert.Single(shared.GetProcedureCodeList(procedures[1].Code).Result);
            Assert.All(shared.GetFavouriteProcedureCodeList().Result, p => Assert.True(p.IsFavourite));
            var care = shared.GetLevelofCareList("").Result.ToList();
            Assert.Equal(care[0].Name, Assert.Single(shared.GetLevelofCareList(care[0].Name).Result).Name);
        }

        [Fact]
        public async Task MessageServiceSendsAMessageThatTheHubHandsToItsReceiver()
        {
            // The receiver signs in first and opens a hub connection under its own id; the handler
            // is registered before StartAsync so it is in place before any message arrives.
            var receiver = SignIn("rita@chat.example");
            var connection = new MessageService().GetHubConnection(receiver.Id);
            var received = new TaskCompletionSource<Models.ChatMessageModel>();
            // TrySetResult keeps only the first delivery and ignores any later one.
            connection.On<Models.ChatMessageModel>("ReceiveMessage", m => received.TrySetResult(m));
            await connection.StartAsync();

            // Signing in again makes the sender the caller, so the message below is sent under the
            // sender's id.
            var sender = SignIn("sam@chat.example");
            var messages = new MessageService();
            Assert.Contains(messages.GetChatUsers().Result, u => u.Id == receiver.Id);
            Assert.False(messages.SendMessage(receiver.Id, "hello").IsError);
            // WaitAsync makes the test fail after ten seconds, instead of hanging, if the hub
            // never delivers.
            Assert.Equal("hello", (await received.Task.WaitAsync(TimeSpan.FromSeconds(10))).Message);
            Assert.Equal(sender.Id, Assert.Single(messages.GetChatMessages(receiver.Id).Result).SenderId);
            await connection.DisposeAsync();
        }

        [Fact]
        public void ChangePasswordNeedsTheOldPassword()
        {
            var user = SignIn("cal@password.example");
            // A wrong old password comes back as an error result carrying the server's message,
            // not as an exception.
            Assert.Equal("Old password is incorrect", new UserService().ChangePassword(user.Id, "wrong", "new1").ResponseException.ExceptionMessage);
            Assert.False(new UserService().ChangePassword(user.Id, "secret1", "new1").IsError);
            Assert.False(new UserService().Login("cal@password.example", "new1").IsError);
        }

        [Fact]
        public void ServiceErrorsComeBackAsErrorResults()
        {
            // No one is signed in during this test, so the profile call returns an Unauthorized
            // error result.
            Assert.Equal("Unauthorized", new UserService().GetProfile().ResponseException.ExceptionMessage);

            // With the server unreachable, the statistics call still returns an error result with
            // a non-empty message.
            WhileServerIsDown(() =>
            {
                var result = new CoronaStatService().GetWorldCoronaStats();
                Assert.True(result.IsError);
                Assert.False(string.IsNullOrEmpty(result.ResponseException.ExceptionMessage));
            });
        }
    }
}
