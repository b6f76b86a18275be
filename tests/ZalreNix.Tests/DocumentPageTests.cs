using System.Text.Json;
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using ZalreNix.Client.Pages;
using Shared = ZalreNix.Shared;

namespace ZalreNix.Tests;

/// <summary>The signed-in pages: dashboard, documents, upload, profile, secure note.</summary>
public class DocumentPageTests : PageTest
{
    private static readonly Shared.UserInfo Anna = new() { UserID = "anna", Mail = "anna@example.test", Displayname = "Anna Muster", MailLink = "mailto:?body=anna" };

    private static Shared.Dashboard Board(string id, string name, params Shared.Document[] documents) =>
        new() { EmployerID = id, Employername = name, Companylogo = id + ".png", userinfo = Anna, ListDocuments = documents.ToList() };

    private static string[] Descriptions<T>(IRenderedComponent<T> cut) where T : Microsoft.AspNetCore.Components.IComponent =>
        cut.FindAll(".mud-table-body tr").Select(row => row.QuerySelectorAll("td")[2].TextContent).ToArray();

    [Fact]
    public void DashboardShowsATilePerEmployerWithCountAndNewestDate()
    {
        Answer("Dashboard", new[]
        {
            Board("4711", "Muster AG", Doc("2026-11-30", "payslip", "Lohn", "nov.pdf"), Doc("2026-10-31", "payslip", "Lohn", "okt.pdf")),
            Board("4712", "Beta GmbH", Doc("2026-06-30", "contract", "Vertrag", "v.pdf"))
        });

        var cut = Render<Dashboard>();

        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("a").Count));
        Assert.Equal(new[] { "http://localhost/employerdata/4711", "http://localhost/employerdata/4712" }, cut.FindAll("a").Select(a => a.GetAttribute("href")));
        var first = cut.FindAll("a")[0].TextContent;
        Assert.Contains("Muster AG", first);
        Assert.Contains("Anzahl Dokumente:\u00A02", first);
        Assert.Contains("Letztes Dokument:\u00A0" + new DateTime(2026, 11, 30).ToShortDateString(), first);
        Assert.Equal("logo/4711.png", cut.Find("img").GetAttribute("src"));
    }

    [Fact]
    public void DashboardWithoutEmployerDataOffersTheMailLink()
    {
        Answer("Dashboard", new[] { new Shared.Dashboard { userinfo = Anna } });

        var cut = Render<Dashboard>();

        cut.WaitForAssertion(() => Assert.Contains("Noch keine Dokumente", cut.Markup));
        Assert.Contains("Teilen Sie Ihrem Arbeitgeber Ihre ZalreNix-ID mit.", cut.Markup);
        Assert.Equal("mailto:?body=anna", cut.Find("a").GetAttribute("href"));
    }

    [Fact]
    public void EmployerDocumentsSortByDateAndDescriptionAndDownload()
    {
        Answer("employerdata/4711", new[] { Doc("2026-12-05", "payslip", "Zulage", "c.pdf"), Doc("2026-10-31", "bvg", "Bonus", "b.pdf"), Doc("2026-11-30", "review", "Abrechnung", "a.pdf") });
        Answer("employerdata/dummy/4711", Board("4711", "Muster AG"));
        Answers["filedownload/x/c.pdf"] = "JVBERi0=";
        var header = Held["employerdata/dummy/4711"] = new TaskCompletionSource();

        var cut = Render<Employerdata>(p => p.Add(page => page.EmployerID, "4711"));

        // A render between the documents and the header data (the back button) still waits
        cut.WaitForAssertion(() => Assert.Contains(Sent, s => s.Request.RequestUri.AbsolutePath == "/employerdata/dummy/4711"));
        cut.Find("button").Click();
        Assert.Contains("waiting.gif", cut.Markup);
        header.SetResult();

        cut.WaitForAssertion(() => Assert.Contains("Dokumente von Muster AG", cut.Markup));
        Assert.Equal(new[] { "Zulage", "Bonus", "Abrechnung" }, Descriptions(cut));
        void SortBy(int column, params string[] expected)
        {
            cut.FindAll("thead th")[column].Click();
            cut.WaitForAssertion(() => Assert.Equal(expected, Descriptions(cut)));
        }
        SortBy(0, "Bonus", "Abrechnung", "Zulage");
        SortBy(0, "Zulage", "Abrechnung", "Bonus");
        SortBy(2, "Abrechnung", "Bonus", "Zulage");
        SortBy(2, "Zulage", "Bonus", "Abrechnung");

        cut.Find(".mud-table-body tr button").Click();

        cut.WaitForAssertion(() => Assert.Equal(new object[] { "c.pdf", "JVBERi0=" }, JSInterop.VerifyInvoke("saveAsFile").Arguments));
    }

    [Fact]
    public void OwnDocumentsDeleteShowsTheNewListAndAddOpensTheUpload()
    {
        Answer("owndocs", new[] { Doc("2026-12-01", "other", "Mietvertrag", "m.pdf"), Doc("2026-11-01", "other", "Zeugnis", "z.pdf") });
        var cut = Render<OwnDocs>();
        cut.WaitForAssertion(() => Assert.Equal(new[] { "Mietvertrag", "Zeugnis" }, Descriptions(cut)));
        Answers["filedelete/x/m.pdf"] = "deleted";
        Answer("owndocs", new[] { Doc("2026-11-01", "other", "Zeugnis", "z.pdf") });

        cut.FindAll(".mud-table-body tr")[0].QuerySelectorAll("button")[1].Click();

        cut.WaitForAssertion(() => Assert.Equal(new[] { "Zeugnis" }, Descriptions(cut)));
        Assert.Contains(Sent, s => s.Request.RequestUri.AbsolutePath == "/filedelete/x/m.pdf");
        cut.FindAll("button").Single(b => b.TextContent.Contains("Dokument hinzufügen")).Click();
        Assert.Equal("http://localhost/OwnDocsUpload", Nav.Uri);
    }

    [Fact]
    public void UploadWithoutFileOrTypeShowsTheDocumentRulesAndPostsNothing()
    {
        Answer("Dashboard", new[] { new Shared.Dashboard { userinfo = Anna } });
        var cut = Render<OwnDocsUpload>();

        cut.Find("form").Submit();

        Assert.Contains("Ein Dokument muss ausgewählt werden.", cut.Markup);
        Assert.Contains("Der Dokumententyp muss definiert werden.", cut.Markup);
        Assert.DoesNotContain(Sent, s => s.Request.Method == HttpMethod.Post);

        // A PDF that is still being read is no document yet
        cut.InvokeAsync(() => cut.FindComponent<MudSelect<string>>().Instance.ValueChanged.InvokeAsync("payslip"));
        cut.InvokeAsync(() => cut.FindComponent<MatBlazor.MatFileUpload>().Instance.OnChange.InvokeAsync(new[] { new PdfStillRead() }));
        cut.Find("form").Submit();

        Assert.Contains("Ein Dokument muss ausgewählt werden.", cut.Markup);
        Assert.DoesNotContain(Sent, s => s.Request.Method == HttpMethod.Post);
    }

    private class PdfStillRead : MatBlazor.IMatFileUploadEntry
    {
        public string Name => "gross.pdf";
        public string Type => "application/pdf";
        public Task WriteToStreamAsync(Stream stream) => new TaskCompletionSource().Task;
    }

    /// <summary>The upload page, loaded, with a PDF chosen and a document type selected.</summary>
    private IRenderedComponent<OwnDocsUpload> UploadPageWith(string content, string file, string type)
    {
        Answer("Dashboard", new[] { new Shared.Dashboard { userinfo = Anna } });
        Answers["owndocsuploader"] = "";
        var cut = Render<OwnDocsUpload>();
        cut.WaitForAssertion(() => Assert.Contains(Sent, s => s.Request.RequestUri.AbsolutePath == "/Dashboard"));
        cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText(content, file, contentType: "application/pdf"));
        cut.InvokeAsync(() => cut.FindComponent<MudSelect<string>>().Instance.ValueChanged.InvokeAsync(type));
        return cut;
    }

    [Fact]
    public void UploadPostsThePdfWithItsFiledataAndReturnsToTheList()
    {
        var cut = UploadPageWith("%PDF-1.4 Lohn", "lohn.pdf", "payslip");

        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Equal("http://localhost/OwnDocs", Nav.Uri));
        var (request, body) = Posted("owndocsuploader");
        Assert.Contains("name=\"uploadFile\"; filename=lohn.pdf", body);
        Assert.Contains("%PDF-1.4 Lohn", body);
        var filedata = JsonSerializer.Deserialize<Shared.Filedata>(request.Content.Headers.GetValues("filemodel").Single());
        Assert.Equal(("anna", "payslip", "-"), (filedata.receiverID, filedata.type, filedata.description));
    }

    [Fact]
    public void UploadSendsTheDescriptionAsItsUtf8Bytes()
    {
        var cut = UploadPageWith("%PDF", "a.pdf", "other");

        cut.Find("input[type=text]:not([readonly])").Change("Grüße + Dank");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Equal("http://localhost/OwnDocs", Nav.Uri));
        var header = Posted("owndocsuploader").Request.Content.Headers.GetValues("filemodel").Single();
        var description = JsonSerializer.Deserialize<Shared.Filedata>(header).description;
        Assert.Equal("Grüße + Dank", System.Text.Encoding.UTF8.GetString(System.Text.Encoding.Latin1.GetBytes(description)));
    }

    [Fact]
    public void ProfileShowsTheUsersDataAndMailLink()
    {
        Answer("UserInfo", Anna);

        var cut = Render<UserInfo>();

        cut.WaitForAssertion(() => Assert.Contains("Name: Anna Muster", cut.Markup));
        Assert.Contains("E-Mail: anna@example.test", cut.Markup);
        Assert.Equal("anna", cut.Find("strong").TextContent);
        Assert.Equal("mailto:?body=anna", cut.Find("a").GetAttribute("href"));
    }

    [Fact]
    public void SecureNoteSendsEmployerSubjectAndMessage()
    {
        Answer("SecureNote", Anna);
        Answer("Dashboard", new[] { Board("4711", "Muster AG"), Board("4712", "Beta GmbH") });
        var cut = Render<SecureNote>();
        cut.WaitForAssertion(() => Assert.Contains("Betreff", cut.Markup));
        Assert.Contains("Arbeitgeber", cut.Markup);
        Assert.Contains("Nachricht", cut.Markup);
        Assert.Contains("Senden", cut.Find("button[type=submit]").TextContent);

        cut.InvokeAsync(() => cut.FindComponent<MudSelect<string>>().Instance.ValueChanged.InvokeAsync("4712"));
        cut.Find("input:not([readonly])").Change("Neue Adresse");
        cut.Find("textarea").Change("Ich bin umgezogen.");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Equal("{\"employerID\":\"4712\",\"subject\":\"Neue Adresse\",\"message\":\"Ich bin umgezogen.\"}", Posted("SecureNote").Body));
    }

    [Fact]
    public void AddressChangeShowsItsTabsAfterLoading()
    {
        Answer("SecureNote", Anna);

        var cut = Render<AddressChange>();

        cut.WaitForAssertion(() => Assert.Contains("New", cut.Find(".mud-tabs").TextContent));
        Assert.Contains("Archive", cut.Find(".mud-tabs").TextContent);
    }
}
