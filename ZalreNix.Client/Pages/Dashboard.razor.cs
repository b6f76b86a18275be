/*
 * Shows a signed-in user one tile per employer, each with logo, name, document count and the date
 * of the first listed document. Each tile links to that employer's document page.
 * OnInitializedAsync fetches the tile data from the "Dashboard" endpoint into the dashboards
 * field, and BuildRenderTree reads only that field. It shows a waiting image while the field is
 * null, a no-data box with a mail button when the server returns one entry without EmployerID, and
 * the tile grid otherwise. All visible text comes from GetValue, which looks keys up under the
 * resource name "Dashboard".
 */
using MatBlazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using ZalreNix.Shared;
using ZalreNix.Shared.Resources;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace ZalreNix.Client.Pages
{
    /// <summary>
    /// Dashboard-Seite
    /// </summary>
    [Authorize]
    [Route("/dashboard")]
    public class Dashboard : ComponentBase
    {
        /// <summary>
        /// Dashboard-Daten
        /// </summary>
        private ZalreNix.Shared.Dashboard[] dashboards;

        /// <summary>
        /// Aufbau der Seite: je Arbeitgeber eine Kachel mit Logo, Anzahl und Datum des letzten Dokuments
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers tell the Blazor diff which source position produced a frame, so
            // they must stay fixed literals that are unique per position, including inside nested
            // fragments; otherwise frames can be matched wrongly after an edit.
            builder.OpenElement(0, "h1");
            builder.AddContent(1, GetValue("Title"));
            builder.CloseElement();
            // On the first render the request in OnInitializedAsync has not finished yet, so a
            // waiting image is shown instead; Blazor renders again once that task completes and
            // the field is set.
            if (dashboards == null)
            {
                builder.AddMarkupContent(2, "<p><center><img src=\"images/waiting.gif\"></center></p>");
                return;
            }
            // A single entry whose EmployerID is null is treated as "no employer data", and its
            // userinfo still supplies the mail link for the button; two or more entries, or one
            // entry with an ID, go on to the tile grid.
            if (dashboards.Count() == 1 && dashboards[0].EmployerID == null)
            {
                builder.OpenComponent<Container.Container>(3);
                builder.AddAttribute(4, "Header", (RenderFragment)(builder2 =>
                {
                    builder2.AddContent(5, GetValue("Header_NoData"));
                }));
                builder.AddAttribute(6, "Content", (RenderFragment)(builder2 =>
                {
                    // Casting to MarkupString renders the resource text as raw HTML instead of
                    // escaping it, so the resource may contain tags.
                    builder2.AddContent(7, (MarkupString)GetValue("Content_NoData"));
                    builder2.AddMarkupContent(8, "\r\n            <br>");
                    builder2.OpenComponent<MatButton>(9);
                    builder2.AddAttribute(10, "Unelevated", true);
                    builder2.AddAttribute(11, "Icon", "email");
                    builder2.AddAttribute(12, "Link", dashboards[0].userinfo.MailLink);
                    builder2.AddAttribute(13, "ChildContent", (RenderFragment)(builder3 =>
                    {
                        builder3.AddContent(14, GetValue("Button_MailEmployer"));
                    }));
                    builder2.CloseComponent();
                }));
                builder.CloseComponent();
                return;
            }
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "style", "display: flex; flex-direction: column; padding: 10px;");
            builder.AddAttribute(17, "class", "mat-elevation-z5");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "style", "padding: 5px; border: 1px solid white;");
            builder.AddAttribute(20, "class", "ripple-container");
            // Defines the demo-mat-ripple class used by every tile below, giving each tile a fixed
            // 300 by 350 pixel inline-flex box so tiles line up side by side.
            builder.AddMarkupContent(21, "<style>\r\n                .demo-mat-ripple {\r\n                    width: 300px;\r\n                    height: 350px;\r\n                    display: flex;\r\n                    align-items: center;\r\n                    justify-content: center;\r\n                    display: inline-flex;\r\n                 }\r\n                </style>");
            foreach (ZalreNix.Shared.Dashboard dashboard in dashboards)
            {
                builder.OpenElement(22, "a");
                // Builds an absolute link such as <base>/employerdata/42 from the
                // NavigationManager, which matches the employerid route of the Employerdata page.
                builder.AddAttribute(23, "href", Url.ToAbsoluteUri("employerdata").AbsoluteUri + "/" + dashboard.EmployerID);
                builder.OpenComponent<MatRipple>(24);
                builder.AddAttribute(25, "class", "demo-mat-ripple");
                builder.AddAttribute(26, "ChildContent", (RenderFragment)(builder2 =>
                {
                    builder2.OpenComponent<MatPaper>(27);
                    builder2.AddAttribute(28, "Elevation", 10);
                    builder2.AddAttribute(29, "Rounded", true);
                    builder2.AddAttribute(30, "ChildContent", (RenderFragment)(builder3 =>
                    {
                        // Employers without a logo file name get no img element, only the line
                        // breaks that follow.
                        if (!string.IsNullOrEmpty(dashboard.Companylogo))
                        {
                            builder3.OpenElement(31, "img");
                            builder3.AddAttribute(32, "src", "logo/" + dashboard.Companylogo);
                            builder3.CloseElement();
                        }
                        builder3.AddMarkupContent(33, "<br><br>");
                        builder3.OpenElement(34, "center");
                        builder3.AddContent(35, dashboard.Employername);
                        builder3.AddMarkupContent(36, "<br>");
                        builder3.AddContent(37, GetValue("CountDocuments"));
                        // A non-breaking space keeps each label and its value together on one
                        // line.
                        builder3.AddContent(38, "\u00A0");
                        builder3.AddContent(39, dashboard.ListDocuments.Count());
                        builder3.AddMarkupContent(40, " <br>");
                        builder3.AddContent(41, GetValue("LastDocument"));
                        builder3.AddContent(42, "\u00A0");
                        // The first element of ListDocuments supplies the "last document" date, so
                        // each tile relies on the list holding at least one document and on the
                        // order the server sends.
                        builder3.AddContent(43, dashboard.ListDocuments[0].created.ToShortDateString());
                        builder3.CloseElement();
                    }));
                    builder2.CloseComponent();
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Wird einmal aufgerufen wenn die Seite geladen wird: Dashboard-Daten vom Server holen
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Deserializes the JSON array from the relative "Dashboard" endpoint of the injected
            // HttpClient; assigning the field is all the next render needs to show the tiles.
            dashboards = await Http.GetFromJsonAsync<ZalreNix.Shared.Dashboard[]>("Dashboard");
        }

        /// <summary>
        /// Holt den Text zu einem gegebenen Schlüssel aus dem Ressourcebundle
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetValue(string key)
        {
            // Passes the current page URI with the fixed resource name "Dashboard"; how the URI
            // affects the lookup is decided inside ResUtils.
            return ResUtils.GetResourceValue(Url.Uri, "Dashboard", key);
        }

        /// <summary>
        /// Blazor sets injected properties before OnInitializedAsync runs, so both are available in
        /// every method here.
        /// </summary>
        [Inject]
        private NavigationManager Url { get; set; }

        [Inject]
        private HttpClient Http { get; set; }
    }
}
