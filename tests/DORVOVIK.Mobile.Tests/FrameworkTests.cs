/*
 * Unit tests for the shared framework pieces, run without the page helpers: validation rules on
 * ValidatableObject, value converters called directly with null parameters, and the digit-only
 * behavior attached to a plain Entry.
 */
using DORVOVIK.Mobile.Framework.Behaviors;
using DORVOVIK.Mobile.Framework.Converters;
using DORVOVIK.Mobile.Framework.Validations;
using Phone;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xunit;

namespace DORVOVIK.Mobile.Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void ValidateListsTheFailingRulesAndSetsIsValid()
        {
            var email = new ValidatableObject<string>();
            email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "empty" });
            email.Validations.Add(new EmailRule<string> { ValidationMessage = "not an e-mail" });

            // Validate runs every rule rather than stopping at the first failure, and lists the
            // messages in rule order, so an empty value fails both rules.
            Assert.False(email.Validate());
            Assert.Equal(new[] { "empty", "not an e-mail" }, email.Errors);
            Assert.False(email.IsValid);

            // The value is no longer empty, but "user@mail" is still rejected by EmailRule.
            email.Value = "user@mail";
            Assert.False(email.Validate());
            Assert.Equal(new[] { "not an e-mail" }, email.Errors);

            email.Value = "user@mail.example";
            Assert.True(email.Validate());
            Assert.Empty(email.Errors);
            Assert.True(email.IsValid);
        }

        [Fact]
        public void CompareRuleReadsTheOtherValueWhenValidating()
        {
            var password = new ValidatableObject<string> { Value = "first" };
            var confirm = new ValidatableObject<string> { Value = "second" };
            // CompareFunction is read each time Validate runs, so the later change to password is
            // seen without rebuilding the rule.
            confirm.Validations.Add(new CompareRule<string> { CompareFunction = () => password.Value, ValidationMessage = "Password does not match" });

            Assert.False(confirm.Validate());
            Assert.Equal(new[] { "Password does not match" }, confirm.Errors);
            password.Value = "second";
            Assert.True(confirm.Validate());
        }

        [Fact]
        public void ConvertersTurnValuesIntoWhatTheViewsShow()
        {
            Assert.Equal(false, new InverseBoolConverter().Convert(true, null, null, null));
            Assert.Equal(true, new InverseBoolConverter().Convert(false, null, null, null));

            var firstError = new FirstValidationErrorConverter();
            Assert.Equal("first", firstError.Convert(new List<string> { "first", "second" }, null, null, null));
            Assert.Null(firstError.Convert(new List<string>(), null, null, null));

            var toList = new StringToListConverter();
            // Splits on commas without trimming or dropping empty parts: "a, b,," gives "a", " b",
            // "" and "", and null gives an empty list.
            Assert.Equal(new[] { "a", " b", "", "" }, (List<string>)toList.Convert("a, b,,", null, null, null));
            Assert.Empty((List<string>)toList.Convert(null, null, null, null));

            var humanizer = new TimeHumanizerConverter();
            Assert.Equal("2 hours ago", humanizer.Convert(DateTime.UtcNow.AddHours(-2), null, null, null));
            // A string that is not a time yields an empty string rather than an error.
            Assert.Equal(string.Empty, humanizer.Convert("not a time", null, null, null));
        }

        [Fact]
        public void NumericValidationBehaviorDropsATypedNonDigit()
        {
            // This class does not derive from PhoneTest, so it first checks that Handset.Current
            // exists before building the Entry.
            Assert.NotNull(Handset.Current);
            var entry = new Entry();
            entry.Behaviors.Add(new NumericValidationBehavior());

            entry.Text = "12";
            // The behavior reverts a change that adds a non-digit, keeping the last all-digit
            // text.
            entry.Text = "12a";
            Assert.Equal("12", entry.Text);

            // With the behavior removed the same text is kept, so the filtering came from the
            // behavior alone.
            entry.Behaviors.Clear();
            entry.Text = "12a";
            Assert.Equal("12a", entry.Text);
        }
    }
}
