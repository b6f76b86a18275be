/*
 * Component tests that render the public start, employer and registration pages, the main layout
 * and the app router with bUnit, and check their texts, their links and where each button
 * navigates. Each test reads the navigation manager, snackbar messages and posted requests that
 * come from the shared PageTest base. The registration tests fill the form in input order and then
 * check the request that was posted. The layout tests pick header buttons by position, and those
 * positions change with the sign-in state.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Newtonsoft.Json;
using ZalreNix.Client.Pages;
using ZalreNix.Client.Shared;
using ZalreNix.Shared;

namespace ZalreNix.Tests;

/// <summary>The pages and the layout that a visitor sees before signing in.</summary>
public class PublicPageTests : PageTest
{
    /// <summary>
    /// Renders the layout with a plain text fragment as its Body, so the header and drawer can be
    /// checked without any real page inside them.
    /// </summary>
    private IRenderedComponent<MainLayout> RenderLayout() =>
        Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => b.AddContent(0, "Body"))));

    [Fact]
    public void StartPageShowsItsTextsAndOpensRegistrationAndSignIn()
    {
        var cut = Render<ZalreNix.Client.Pages.Index>();

        Assert.Contains("Ihre Vorteile", cut.Markup);
        Assert.Contains("<li>Alle Dokumente an einem Ort</li>", cut.Markup);
        // Each button changes the navigation manager's URI, which lets the test check the target
        // of one button and then click the next.
        cut.FindAll("button").First(b => b.TextContent.Contains("Als Arbeitgeber registrieren")).Click();
        Assert.Equal("http://localhost/employerregister", Nav.Uri);
        cut.FindAll("button").First(b => b.TextContent == "Anmelden").Click();
        Assert.Equal("http://localhost/authentication/login", Nav.Uri);
    }

    [Fact]
    public void EmployerPageShowsItsSectionsAndOpensRegistration()
    {
        var cut = Render<Employer>();

        Assert.Contains("ZalreNix für Arbeitgeber", cut.Markup);
        Assert.Contains("Ablauf: Prozessablauf Lohnabrechnung", cut.Markup);
        cut.FindAll("button").Single(b => b.TextContent.Contains("Jetzt registrieren")).Click();
        Assert.Equal("http://localhost/employerregister", Nav.Uri);
    }

    [Fact]
    public void RegistrationWithRequiredFieldsEmptyPostsNothing()
    {
        var cut = Render<EmployerRegister>();

        // Submitting a form whose required fields are all empty should be rejected on the client.
        cut.FindAll("button").Single(b => b.TextContent.Contains("Absenden")).Click();

        // The check waits because the snackbar may appear after the click returns, and the form
        // must not post anything or leave the start URI.
        cut.WaitForAssertion(() => Assert.Contains("Bitte füllen Sie alle Pflichtfelder aus.", Snackbars));
        Assert.Empty(Sent);
        Assert.Equal("http://localhost/", Nav.Uri);
    }

    /// <summary>
    /// The page address chooses the site variant, which then sets both the mail recipient and the
    /// subject language.
    /// </summary>
    [Theory]
    [InlineData("http://localhost/employerregister", "business@zalrenix-ch.example", "Neue Registrierung")]
    [InlineData("https://www.zalrenix-net.example/employerregister", "business@zalrenix-net.example", "New registration")]
    public void RegistrationMailsTheEncodedFieldsToTheSiteVariant(string address, string to, string subject)
    {
        Nav.NavigateTo(address);
        var cut = Render<EmployerRegister>();
        // The nine values go into the first nine inputs in their order, and the fourth and eighth
        // stay empty to show that optional fields may be blank.
        var values = new[] { "Eva", "Chef <b>", "Muster AG", "", "Weg 1", "8000", "Zürich", "", "eva@example.test" };
        var inputs = cut.FindAll("input");
        for (var i = 0; i < values.Length; i++)
            inputs[i].Change(values[i]);

        cut.FindAll("button").Single(b => b.TextContent.Contains("Absenden") || b.TextContent.Contains("Submit")).Click();

        // Waits until the latest history entry is the empty relative URI, which marks the finished
        // submit, before reading the posted request.
        cut.WaitForAssertion(() => Assert.Equal("", Nav.History.First().Uri));
        var (_, body) = Posted("api/employerregistermail");
        Assert.Contains("name=request", body);
        // The body holds more than JSON, so this slices from the first '{' up to and including the
        // last '}' and parses only the mail object.
        var mail = JsonConvert.DeserializeObject<MailRequest>(body[body.IndexOf('{')..(body.LastIndexOf('}') + 1)]);
        Assert.Equal(to, mail.ToEmail);
        Assert.Equal(subject, mail.Subject);
        // Each field becomes "Label: value" and the fields are joined with <br>. Values are
        // HTML-encoded, so "<b>" becomes &lt;b&gt; and ü becomes &#252;.
        Assert.Equal("Vorname: Eva<br>Nachname: Chef &lt;b&gt;<br>Firmennname: Muster AG<br>Stellung: <br>Strasse: Weg 1<br>PLZ: 8000"
            + "<br>Ort: Z&#252;rich<br>Telefon: <br>EMail: eva@example.test", mail.Body);
        Assert.Single(Snackbars);
    }

    [Fact]
    public void SignedOutUserOfAnAuthorizedPageIsSentToSignInAndBack()
    {
        // Replaces the Authentication component with a stub, so the test can follow the redirect
        // without rendering the real sign-in flow.
        ComponentFactories.AddStub<Authentication>();
        Nav.NavigateTo("owndocs");

        Render<ZalreNix.Client.App>();

        Assert.Equal("http://localhost/authentication/login", Nav.Uri);
        // The login navigation carries InteractiveRequestOptions as its state, and its ReturnUrl
        // points back to the page that was asked for.
        Assert.Equal("http://localhost/owndocs", Nav.History.First().StateFromJson<InteractiveRequestOptions>().ReturnUrl);
    }

    [Fact]
    public void SignedOutLayoutOffersTheEmployerPageAndSignIn()
    {
        var cut = RenderLayout();

        Assert.NotNull(cut.Find("header a[href='/employer']"));
        // When signed out, header button 1 is sign-in. When signed in, button 1 opens the profile
        // and button 2 signs out, as the next test shows.
        cut.FindAll("header button")[1].Click();
        Assert.Equal("http://localhost/authentication/login", Nav.Uri);
    }

    [Fact]
    public void SignedInLayoutGreetsTheUserAndOpensProfileAndSignOut()
    {
        Auth.SetAuthorized("Anna Muster");
        var cut = RenderLayout();

        Assert.Contains("Hallo, Anna Muster!", cut.Find("header").TextContent);
        cut.FindAll("header button")[1].Click();
        Assert.Equal("http://localhost/UserInfo", Nav.Uri);
        cut.FindAll("header button")[2].Click();
        // Signing out reaches the logout URI only after an asynchronous step, so the check waits
        // for it.
        cut.WaitForAssertion(() => Assert.Equal("http://localhost/authentication/logout", Nav.Uri));
    }

    [Fact]
    public void MenuButtonClosesAndOpensTheDrawerWithItsLinks()
    {
        var cut = RenderLayout();

        Assert.Contains("mud-drawer--open", cut.Find("aside").ClassName);
        // Header button 0 toggles the drawer, which switches its class between open and closed.
        cut.FindAll("header button")[0].Click();
        Assert.Contains("mud-drawer--closed", cut.Find("aside").ClassName);
        cut.FindAll("header button")[0].Click();
        Assert.Contains("mud-drawer--open", cut.Find("aside").ClassName);
        Assert.Equal(new[] { "/", "/dashboard", "/owndocs", "/SecureNote", "/AddressChange", "/userinfo", "/employer" },
            cut.FindAll("aside a").Select(a => a.GetAttribute("href")));
        Assert.Equal("Sichere Notiz", cut.FindAll("aside a")[3].TextContent);
    }
}
