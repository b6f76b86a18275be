/*
 * Checks how shared resource texts are looked up from the site address and how document type keys
 * map to German names.
 */
using ZalreNix.Shared;
using ZalreNix.Shared.Resources;

namespace ZalreNix.Tests;

public class SharedTests
{
    [Fact]
    public void SiteVariantPicksTheNetTextsAndUnknownFilesSayMissing()
    {
        Assert.Equal("Anmelden", ResUtils.GetResourceValue("https://localhost/", "Index", "Button_SignIn"));
        // The net host gives the English text, and the lowercase file name "index" still resolves.
        Assert.Equal("Sign in", ResUtils.GetResourceValue("https://www.ZalreNix.net/", "index", "Button_SignIn"));
        // An unknown resource file gives the fixed text "missing Translation" and does not throw.
        Assert.Equal("missing Translation", ResUtils.GetResourceValue("https://localhost/", "Nowhere", "Title"));
    }

    [Theory]
    [InlineData("payslip", "Gehaltsabrechnung")]
    [InlineData("WageStatement", "Lohnausweis")]
    [InlineData("bvg", "BVG")]
    [InlineData("other", "Sonstiges")]
    [InlineData("timereport", "Stundenaufstellung")]
    [InlineData("review", "Referenzen")]
    [InlineData("contract", "Arbeitsvertrag")]
    [InlineData("general", "Allgemein")]
    [InlineData("applicationforms", "Bewerbung")]
    [InlineData("certificate", "certificate")]
    public void DocumentTypeNamesComeFromClassDocument(string type, string name)
    {
        // Each known type key maps to its German label, and a key with no mapping, such as
        // "certificate", is returned unchanged.
        Assert.Equal(name, new Document { type = type }.typeDe);
    }
}
