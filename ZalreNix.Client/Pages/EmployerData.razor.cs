/*
 * Lists one employer's documents in a sortable, paged, filterable MatTable and lets the user
 * download each one. OnInitializedAsync first loads the document array for the EmployerID route
 * parameter and calls SortData(null) to publish it as sortedData. It then loads the employer's
 * name and logo into dashboard, and BuildRenderTree shows a waiting image until both fields are
 * set. Header clicks in the table raise SortChanged, which calls SortData to reorder the array in
 * place; the following re-render passes the result as Items. The download button fetches a
 * document's link as text and hands it to FileUtil.SaveAs together with the JS runtime.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MatBlazor;
using Microsoft.JSInterop;
using ZalreNix.Client;
using ZalreNix.Shared;
using System.Net.Http;
using System.Threading.Tasks;
using System;
using System.Linq;
using System.Net.Http.Json;
using ZalreNix.Shared.Resources;
using System.Web;

namespace ZalreNix.Client.Pages
{
    /// <summary>
    /// Nutzerdaten
    /// </summary>
    [Authorize]
    [Route("/employerdata")]
    [Route("/employerdata/{employerid}")]
    public class Employerdata : ComponentBase
    {
        /// <summary>
        /// Enthält die sortierte Dokumentdaten vom Server
        /// </summary>
        private Document[] sortedData;

     
        /// <summary>
        /// Parametername für die ID des Employers
        /// </summary>
        [Parameter]
        public string EmployerID { get; set; }

        /// <summary>
        /// Enthält die Dokumentdaten vom Server (nicht sortiert)
        /// </summary>
        private Document[] documents;

        #region überschreibt Proceduren der ComponentBase-Klasse

        /// <summary>
        /// Aufbau der Seite: Kopf mit Arbeitgeber und Logo, darunter die Dokumenttabelle
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MatIconButton>(0);
            // The back button is rendered before the loading check, so it can be used while data
            // is still loading.
            builder.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Back()));
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(builder2 =>
            {
                builder2.OpenComponent<MatIcon>(3);
                builder2.AddAttribute(4, "ChildContent", (RenderFragment)(builder3 =>
                {
                    builder3.AddContent(5, MatIconNames.Arrow_back);
                }));
                builder2.CloseComponent();
            }));
            builder.CloseComponent();
            // documents and dashboard are null until their requests in OnInitializedAsync finish.
            if (documents == null || dashboard == null)
            {
                builder.AddMarkupContent(6, "<p><center><img src=\"images/waiting.gif\"></center></p>");
                return;
            }
            // The header row puts the title and employer name in the left 80% and the logo in the
            // right 20%.
            builder.OpenElement(7, "table");
            builder.AddAttribute(8, "border", "0");
            builder.AddAttribute(9, "width", "100%");
            builder.OpenElement(10, "tr");
            builder.OpenElement(11, "td");
            builder.AddAttribute(12, "width", "80%");
            builder.OpenElement(13, "h3");
            builder.AddContent(14, GetValue("Title"));
            builder.AddContent(15, " ");
            builder.AddContent(16, dashboard.Employername);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(17, "\r\n        ");
            builder.OpenElement(18, "td");
            builder.AddAttribute(19, "width", "20%");
            builder.AddAttribute(20, "align", "right");
            builder.OpenElement(21, "img");
            // The img is emitted for every employer, with src built as "logo/" followed by
            // Companylogo.
            builder.AddAttribute(22, "src", "logo/" + dashboard.Companylogo);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(23, "    \r\n<br>\r\n<br>\r\n    ");

            builder.OpenComponent<MatTable<Document>>(24);
            // Once SortData has run, Items is the same array object as documents, so in-place
            // sorting shows up on the next render.
            builder.AddAttribute(25, "Items", sortedData);
            builder.AddAttribute(26, "class", "mat-elevation-z5");
            builder.AddAttribute(27, "ShowPaging", true);
            builder.AddAttribute(28, "UseSortHeaderRow", true);
            builder.AddAttribute(29, "PageLabel", GetValue("MatTable_PageLabel"));
            builder.AddAttribute(30, "PageRecordCountLabel", GetValue("MatTable_PageRecordCountLabel"));
            builder.AddAttribute(31, "Striped", true);
            // With 25 rows per page, 60 documents are shown as pages of 25, 25 and 10.
            builder.AddAttribute(32, "PageSize", 25);
            builder.AddAttribute(33, "AllowSelection", true);
            builder.AddAttribute(34, "RequestApiOnlyOnce", true);
            // The search field filters on the typeDe column only.
            builder.AddAttribute(35, "FilterByColumnName", "typeDe");
            builder.AddAttribute(36, "SearchTermFieldLabel", GetValue("MatTable_SearchTermFieldLabel"));
            builder.AddAttribute(37, "SearchTermFieldPlaceHolder", GetValue("MatTable_SearchTermFieldPlaceHolder"));
            builder.AddAttribute(38, "MatTableHeader", (RenderFragment)(builder2 =>
            {
                builder2.OpenComponent<MatSortHeaderRow>(39);
                // Each header click passes a MatSortChangedEvent carrying SortId and Direction to
                // SortData; the SortId values set below must match the case labels in SortData, or
                // a click leaves the order unchanged.
                builder2.AddAttribute(40, "SortChanged", EventCallback.Factory.Create<MatSortChangedEvent>(this, SortData));
                builder2.AddAttribute(41, "ChildContent", (RenderFragment)(builder3 =>
                {
                    builder3.OpenComponent<MatSortHeader>(42);
                    builder3.AddAttribute(43, "SortId", "created");
                    builder3.AddAttribute(44, "ChildContent", (RenderFragment)(builder4 =>
                    {
                        builder4.AddContent(45, GetValue("MatTable_Header_Created"));
                    }));
                    builder3.CloseComponent();
                    builder3.AddMarkupContent(46, "\r\n                ");
                    builder3.OpenComponent<MatSortHeader>(47);
                    builder3.AddAttribute(48, "SortId", "typeDe");
                    builder3.AddAttribute(49, "ChildContent", (RenderFragment)(builder4 =>
                    {
                        builder4.AddContent(50, GetValue("MatTable_Header_TypeDe"));
                    }));
                    builder3.CloseComponent();
                    builder3.AddMarkupContent(51, "\r\n                ");
                    builder3.OpenComponent<MatSortHeader>(52);
                    builder3.AddAttribute(53, "SortId", "desc");
                    builder3.AddAttribute(54, "ChildContent", (RenderFragment)(builder4 =>
                    {
                        builder4.AddContent(55, GetValue("MatTable_Header_Desc"));
                    }));
                    builder3.CloseComponent();
                    builder3.AddMarkupContent(56, "\r\n                ");
                    builder3.OpenComponent<MatSortHeader>(57);
                    builder3.AddAttribute(58, "SortId", "link");
                    builder3.AddAttribute(59, "ChildContent", (RenderFragment)(builder4 =>
                    {
                        builder4.AddContent(60, GetValue("MatTable_Header_Link"));
                    }));
                    builder3.CloseComponent();
                }));
                builder2.CloseComponent();
            }));
            builder.AddAttribute(61, "MatTableRow", (RenderFragment<Document>)(context => builder2 =>
            {
                builder2.OpenElement(62, "td");
                // The row shows createdFormat, the string form that SortData also parses when
                // sorting by date.
                builder2.AddContent(63, context.createdFormat);
                builder2.CloseElement();
                builder2.AddMarkupContent(64, "\r\n        ");
                builder2.OpenElement(65, "td");
                builder2.AddContent(66, context.typeDe);
                builder2.CloseElement();
                builder2.AddMarkupContent(67, "\r\n         ");
                builder2.OpenElement(68, "td");
                builder2.AddAttribute(69, "width", "65%");
                builder2.AddContent(70, context.description);
                builder2.CloseElement();
                builder2.AddMarkupContent(71, "\r\n        ");
                builder2.OpenElement(72, "td");
                builder2.OpenComponent<MatIconButton>(73);
                // The lambda captures this row's Document, so each button downloads its own row's
                // file.
                builder2.AddAttribute(74, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickDownloadButton(context)));
                builder2.AddAttribute(75, "ChildContent", (RenderFragment)(builder3 =>
                {
                    builder3.OpenComponent<MatIcon>(76);
                    builder3.AddAttribute(77, "ChildContent", (RenderFragment)(builder4 =>
                    {
                        builder4.AddContent(78, MatIconNames.Cloud_download);
                    }));
                    builder3.CloseComponent();
                }));
                builder2.CloseComponent();
                builder2.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wird einmal aufgerufen wenn die Seite geladen wird: Einmalige Initialisierung der Daten
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // UrlEncode escapes reserved characters such as "/" so that the ID stays a single path
            // segment.
            documents = await Http.GetFromJsonAsync<Document[]>("employerdata/" + HttpUtility.UrlEncode(EmployerID));
            // Because sort is null, SortData only assigns documents to sortedData and does not
            // reorder anything.
            SortData(null);
            // This request runs after the documents have loaded; until it returns, dashboard is
            // null and the page still shows the waiting image.
            dashboard = await Http.GetFromJsonAsync<ZalreNix.Shared.Dashboard>("employerdata/dummy/" + HttpUtility.UrlEncode(EmployerID));
        }

        #endregion
        /// <summary>
        /// Sortiert die Dokumente
        /// </summary>
        /// <param name="sort"></param>
        private void SortData(MatSortChangedEvent sort)
        {
            // For a null or empty array the method returns before assigning, so sortedData keeps
            // its previous value, which is null on the first load.
            if (documents == null || documents.Count() == 0)
                return;
            // This assigns the reference, not a copy: Array.Sort below reorders documents too, so
            // a later None direction keeps the last sorted order rather than the server's order.
            sortedData = documents;
            // Sorting happens only when the direction is not None and SortId is non-empty;
            // otherwise the array is left as it is.
            if (sort != null && sort.Direction != MatSortDirection.None && !String.IsNullOrEmpty(sort.SortId))
                {
                Comparison<Document> comparison = null;
                switch (sort.SortId)
                {
                    case "created":
                        comparison = delegate (Document s1, Document s2) {
                            // Dates are compared after parsing createdFormat back to DateTime with
                            // Convert.ToDateTime, which uses the current culture's date format.
                            return DateTime.Compare(Convert.ToDateTime(s1.createdFormat), Convert.ToDateTime(s2.createdFormat));
                        };
                        break;
                    case "typeDe":
                        comparison = delegate (Document s1, Document s2) {
                            // String.CompareTo compares culture-sensitively, and the value on the
                            // left side must not be null.
                            return s1.typeDe.CompareTo(s2.typeDe);
                        };
                        break;
                    case "desc":
                        comparison = delegate (Document s1, Document s2) {
                            return s1.description.CompareTo(s2.description);
                        };
                        break;
                    case "link":
                        comparison = delegate (Document s1, Document s2) {
                            return s1.link.CompareTo(s2.link);
                        };
                        break;
                    // An unknown SortId leaves comparison null, so the array is not touched.
                    default:
                        break;
                }
                if (comparison != null)
                {
                    if (sort.Direction == MatSortDirection.Desc)
                    {
                        // Descending order negates the ascending result: if comparison returns -1
                        // for dates 1 and 2, this returns 1, so the later date comes first.
                        Array.Sort(sortedData, delegate (Document s1, Document s2) {
                            return -1 * comparison(s1, s2);
                        });
                    }
                    else
                    {
                        // Array.Sort is not stable, so rows with equal keys may change their
                        // relative order between sorts.
                        Array.Sort(sortedData, comparison);
                    }
                }
            }           
        }

        /// <summary>
        /// Datei herunterladen (Blazor soll Datei erstmal in den Browser laden damit eine Datei per Download
        /// verschickt werden kann
        /// </summary>
        /// <returns></returns>
        public async Task OnClickDownloadButton(Document singleDoc)
        {
            // The link is requested relative to the HttpClient base address and read as a string,
            // so the whole file is held in memory before it is saved.
            string res = await Http.GetStringAsync(singleDoc.link);
            // FileUtil.SaveAs receives the JS runtime along with the document's filename and the
            // downloaded content.
            FileUtil.SaveAs(JS, singleDoc.filename, res);
        }

        /// <summary>
        /// Blazor sets these injected properties before OnInitializedAsync runs.
        /// </summary>
        [Inject]
        private NavigationManager Url { get; set; }

        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        /// <summary>
        /// "Zurück"-Button
        /// </summary>
        private void Back()
        {
            // Goes to the absolute path /dashboard, the route of the Dashboard page, without a
            // reload.
            Url.NavigateTo("/dashboard", false, false);
        }

        /// <summary>
        /// Holt den texte zu einem gegebenen Schlüssel aus dem Ressourcebundle
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetValue(string key)
        {
            // nameof gives "Employerdata", so resources are looked up under the class name, and
            // renaming the class changes the resource name used.
            return ResUtils.GetResourceValue(Url.Uri, nameof(Employerdata), key);
        }

        /// <summary>
        /// Dashboarddaten, und Logo-Kennung, falls vorhanden
        /// </summary>
        private ZalreNix.Shared.Dashboard dashboard;

        private string link = "";

    }
}
