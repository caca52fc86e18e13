/*
 * Drives the Portal page through sending a journey and checks the dynamic field validators that
 * the form uses. OpenKneeSurgeryForm signs in the office user, picks a clinic, waits for its two
 * journey tiles and opens the send form. Fill enters a phone number, a first name, a dropdown
 * choice and a date thirty days ahead, optionally ticks consent, and presses the first form
 * button. The send tests read Server.Data to see whether the server stored a submission.
 */
using Engage.Core.Web.Dashboard.Client.Components.DynamicFields;
using Engage.Core.Web.Dashboard.Client.Pages;

namespace Engage.Core.Web.Dashboard.Tests;

public class PortalTests : DashboardTest
{
    /// <summary>Signs the office user in, picks Bayview Clinic and opens its knee surgery journey.</summary>
    private async Task<IRenderedComponent<Portal>> OpenKneeSurgeryForm()
    {
        await SignIn(RunningServer.OfficeUser);
        var portal = Render<Portal>();
        portal.FindAll(".listview__list > div").Single(e => e.TextContent == "Bayview Clinic").Click();
        // Tiles load from the server after the click, so the test waits for both before choosing
        // one.
        portal.WaitForAssertion(() => Assert.Equal(2, portal.FindAll(".journey-tile").Count), TimeSpan.FromSeconds(10));
        portal.FindAll(".journey-tile").Single(e => e.TextContent.Contains("Knee Surgery Prep")).QuerySelector(".send-journey-button").Click();
        // The form opens asynchronously, and the phone input appearing shows that it is ready.
        portal.WaitForElement("#portalPhoneNumber", TimeSpan.FromSeconds(10));
        return portal;
    }

    private static void Fill(IRenderedComponent<Portal> portal, string phone, bool consent = true)
    {
        portal.Find("#portalPhoneNumber").Input(phone);
        portal.Find(".portal-form input.k-textbox").Input("Zoe");
        portal.Find(".portal-form select").Change("0");
        // The date is given in the datetime-local format and lies in the future, so the date field
        // passes.
        portal.Find(".portal-form input[type=datetime-local]").Change(DateTime.Now.AddDays(30).ToString("yyyy-MM-ddTHH:mm"));
        if (consent) portal.Find("#confirmationCheckBox").Change(true);
        portal.FindAll(".portal-form-buttons")[0].Click();
    }

    [Fact]
    public async Task SendingAJourneyKeepsTheRecipientOnTheServer()
    {
        var portal = await OpenKneeSurgeryForm();
        Assert.Contains("Harbor Health Group / Bayview Clinic", portal.Find(".portal-dialog").TextContent);

        Fill(portal, "555-111-2222");

        portal.WaitForAssertion(() => Assert.Contains("successfully sent to: 1 Recipient", portal.Find(".notification-success-message").TextContent), TimeSpan.FromSeconds(10));
        var sent = Assert.Single(Server.Data.Submissions);
        // The number typed with dashes is stored as digits only, with +1 in front.
        Assert.Equal("+15551112222", sent["phoneNumber"].GetValue<string>());
        Assert.Equal("Zoe", sent["firstName"].GetValue<string>());
        Assert.Equal("c0000000-0000-4000-8000-000000000001", sent["childJourneyId"].GetValue<string>());
        Assert.Equal("Portal", sent["entryMethod"].GetValue<string>());
        // One user event is recorded for the send, and the phone input is empty afterwards.
        Assert.Single(Server.Data.UserEvents);
        Assert.Equal("", portal.Find("#portalPhoneNumber").GetAttribute("value") ?? "");
    }

    [Fact]
    public async Task ANumberTheApiRefusesIsNotSent()
    {
        var portal = await OpenKneeSurgeryForm();
        // The server refuses this number, so the form shows the validation message and nothing is
        // stored.
        Fill(portal, "555-000-9999");
        portal.WaitForAssertion(() => Assert.Contains("Enter valid phone number", portal.Find(".portal-form").TextContent), TimeSpan.FromSeconds(10));
        Assert.Empty(Server.Data.Submissions);
    }

    [Fact]
    public async Task WithoutConsentNothingIsSent()
    {
        var portal = await OpenKneeSurgeryForm();
        // Without the consent box ticked the form asks for confirmation and no submission reaches
        // the server.
        Fill(portal, "555-111-2222", consent: false);
        portal.WaitForAssertion(() => Assert.Contains("Confirm", portal.Find(".portal-form").TextContent));
        Assert.Empty(Server.Data.Submissions);
    }

    [Fact]
    public void PhoneNumbersNeedFourToFourteenDigitsAndOnlyMaskPunctuation()
    {
        var field = new EngagePhoneNumberDynamicField();
        // Each failing case leaves its message in _message. Empty input asks for a number, and a
        // letter among the digits asks for a valid one.
        Assert.False(field.IsValid(""));
        Assert.Equal("Enter phone number", field._message);
        Assert.False(field.IsValid("555-12a-4567"));
        Assert.Equal("Enter valid phone number", field._message);
        // Three digits are too few and fifteen too many. Parentheses, spaces and dashes are
        // allowed among the digits, as in the eleven-digit case that passes.
        Assert.False(field.IsValid("123"));
        Assert.False(field.IsValid("123456789012345"));
        Assert.True(field.IsValid("(55) 91234-5678"));
        Assert.True(field._isValid);
    }

    [Fact]
    public void TextIsRequiredAndAtMostFiftyCharacters()
    {
        var field = new EngageTextDynamicField();
        // A lone space fails, so whitespace alone is not text. Fifty-one characters fail with
        // "Reduce Text" and fifty pass.
        Assert.False(field.IsValid(" "));
        Assert.False(field.IsValid(new string('a', 51)));
        Assert.Equal("Reduce Text", field._message);
        Assert.True(field.IsValid(new string('a', 50)));
    }

    [Fact]
    public void ADropDownNeedsAChoiceAndADateMustNotBePast()
    {
        Assert.False(new EngageDropdownDynamicField().IsValid(null));
        Assert.True(new EngageDropdownDynamicField().IsValid("dr-adams"));
        var date = new EngageDateDynamicField();
        Assert.False(date.IsValid(""));
        // Dates are given as UTC strings. Two days back fails and two days ahead passes.
        Assert.False(date.IsValid(DateTime.Now.AddDays(-2).ToUniversalTime().ToString()));
        Assert.True(date.IsValid(DateTime.Now.AddDays(2).ToUniversalTime().ToString()));
    }
}
