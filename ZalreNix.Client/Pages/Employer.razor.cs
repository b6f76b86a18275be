/*
 * Renders an information page for employers: a title, then a column of Container boxes, each given
 * a Header and a Content fragment filled from the "Employer" resources. Most content strings are
 * cast to MarkupString and rendered as HTML, while one box shows a fixed image instead. The only
 * interactive element is the register button, whose click calls employerregister to move to the
 * "employerregister" page through the injected NavigationManager. Pairs of empty paragraphs
 * between the boxes add vertical spacing.
 */
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Newtonsoft.Json;
using ZalreNix.Shared;
using ZalreNix.Shared.Resources;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZalreNix.Client.Pages
{
    /// <summary>
    /// Front-Page für Arbeitgeber
    /// </summary>
    [Route("/employer")]
    public class Employer : ComponentBase
    {
        /// <summary>
        /// Navigation die z.B. benötigt wird wenn diese Seite von
        /// einer anderen Seite aufgerufen wird.
        /// Einstellungen:
        /// - forceLoad = false: Die Navigation wird innerhalb der Blazor/SPA Applikation durchgeführt (voreingestellt)
        /// - forceLoad = true: Die Anwendung muss neu geladen werden, der Browser schließt sich also
        /// - replace = false: aktuelle URL wird NICHT ersetzt (voreingestellt)
        /// - replace = true: aktuelle URL wird ersetzt 
        /// </summary>
        [Inject]
        private NavigationManager Navigation { get; set; }

        /// <summary>
        /// Kontaktdaten von Arbeitgebern
        /// </summary>
        ContactEmployer contactEmployer = new ContactEmployer();

        /// <summary>
        /// Aufbau der Seite: Informationsblöcke für Arbeitgeber
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Emits a style block with padding and word-wrap rules as raw markup ahead of all page
            // content.
            builder.AddMarkupContent(0, "<style>\r\n    .blazor-fiddle { overflow-wrap: break-word; }\r\n    .index-row-item { padding: 24px; }\r\n</style>\r\n\r\n");
            builder.OpenComponent<MatH3>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(builder2 =>
            {
                builder2.AddContent(3, GetValue("Title_Employer"));
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(4, "\r\n<br><br>\r\n");

            // Container takes two RenderFragment parameters, Header and Content; each lambda
            // writes into its own builder (builder2) when Container renders that slot, not at this
            // point in the method.
            builder.OpenComponent<Container.Container>(5);
            builder.AddAttribute(6, "Header", (RenderFragment)(builder2 =>
            {
                builder2.AddContent(7, GetValue("Header_Digitalization"));
            }));
            builder.AddAttribute(8, "Content", (RenderFragment)(builder2 =>
            {
                // MarkupString lets the resource text carry HTML such as paragraphs or links
                // instead of having it escaped.
                builder2.AddContent(9, (MarkupString)GetValue("Content_Digitalization"));
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(10, "\r\n");
            // The two paragraphs holding only a non-breaking space act as vertical spacers; the
            // same pair follows every box except the last.
            builder.AddMarkupContent(11, "<p>&nbsp;</p>\r\n");
            builder.AddMarkupContent(12, "<p>&nbsp;</p>\r\n");

            builder.OpenComponent<Container.Container>(13);
            builder.AddAttribute(14, "Header", (RenderFragment)(builder2 =>
            {
                builder2.AddContent(15, GetValue("Header_Register"));
            }));
            builder.AddAttribute(16, "Content", (RenderFragment)(builder2 =>
            {
                builder2.AddContent(17, (MarkupString)GetValue("Content_Register"));
                builder2.AddMarkupContent(18, "\r\n        <br>\r\n        ");
                builder2.OpenComponent<MatButton>(19);
                // EventCallback.Factory.Create with this as receiver makes Blazor re-render this
                // component after the handler runs; the handler receives the click's
                // MouseEventArgs.
                builder2.AddAttribute(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, employerregister));
                // Raised gives the register button MatBlazor's raised style.
                builder2.AddAttribute(21, "Raised", true);
                builder2.AddAttribute(22, "ChildContent", (RenderFragment)(builder3 =>
                {
                    builder3.AddContent(23, GetValue("Button_EmployerRegister"));
                }));
                builder2.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(24, "\r\n");
            builder.AddMarkupContent(25, "<p>&nbsp;</p>\r\n");
            builder.AddMarkupContent(26, "<p>&nbsp;</p>\r\n");

            builder.OpenComponent<Container.Container>(27);
            builder.AddAttribute(28, "Header", (RenderFragment)(builder2 =>
            {
                builder2.AddContent(29, GetValue("Header_Details"));
            }));
            builder.AddAttribute(30, "Content", (RenderFragment)(builder2 =>
            {
                // This box has no text resource; object-fit: contain scales the image to the box
                // width while keeping its aspect ratio.
                builder2.AddMarkupContent(31, "<img style='height: 100%; width: 100%; object-fit: contain' src=\"images/wertversprechen.png\">");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(32, "\r\n");
            builder.AddMarkupContent(33, "<p>&nbsp;</p>\r\n");
            builder.AddMarkupContent(34, "<p>&nbsp;</p>\r\n");

            builder.OpenComponent<Container.Container>(35);
            builder.AddAttribute(36, "Header", (RenderFragment)(builder2 =>
            {
                builder2.AddContent(37, GetValue("Header_OtherSolutions"));
            }));
            builder.AddAttribute(38, "Content", (RenderFragment)(builder2 =>
            {
                builder2.AddContent(39, (MarkupString)GetValue("Content_OtherSolutions"));
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(40, "\r\n");
            builder.AddMarkupContent(41, "<p>&nbsp;</p>\r\n");
            builder.AddMarkupContent(42, "<p>&nbsp;</p>\r\n");

            builder.OpenComponent<Container.Container>(43);
            builder.AddAttribute(44, "Header", (RenderFragment)(builder2 =>
            {
                builder2.AddContent(45, GetValue("Header_Price"));
            }));
            builder.AddAttribute(46, "Content", (RenderFragment)(builder2 =>
            {
                builder2.AddContent(47, (MarkupString)GetValue("Content_Price"));
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(48, "\r\n");
            builder.AddMarkupContent(49, "<p>&nbsp;</p>\r\n");
            builder.AddMarkupContent(50, "<p>&nbsp;</p>\r\n");

            builder.OpenComponent<Container.Container>(51);
            builder.AddAttribute(52, "Header", (RenderFragment)(builder2 =>
            {
                builder2.AddContent(53, GetValue("Header_Technical"));
            }));
            builder.AddAttribute(54, "Content", (RenderFragment)(builder2 =>
            {
                builder2.AddContent(55, (MarkupString)GetValue("Content_Technical"));
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(56, "\r\n");
            builder.AddMarkupContent(57, "<p>&nbsp;</p>\r\n");
            builder.AddMarkupContent(58, "<p>&nbsp;</p>\r\n");

            builder.OpenComponent<Container.Container>(59);
            builder.AddAttribute(60, "Header", (RenderFragment)(builder2 =>
            {
                // The header is two resource values placed directly one after another with no
                // separator added in code, so any spacing between them must come from the resource
                // texts.
                builder2.AddContent(61, GetValue("Header_Process"));
                builder2.AddContent(62, GetValue("Header_Process_Payroll"));
            }));
            builder.AddAttribute(63, "Content", (RenderFragment)(builder2 =>
            {
                builder2.AddContent(64, (MarkupString)GetValue("Content_Process"));
            }));
            builder.CloseComponent();
            // Closes the page with an empty paragraph after the last box.
            builder.AddMarkupContent(65, "\r\n<p></p>");
        }

        /// <summary>
        ///  Zur Startseite navigieren
        /// </summary>
        public async Task Register()
        {
            // An empty relative URI resolves to the base URI; nothing is awaited, so the returned
            // task completes as soon as the navigation has been requested.
            Navigation.NavigateTo("", false, false);
        }

        /// <summary>
        ///  Abbrechen: zur Startseite navigieren
        /// </summary>
        /// <param name="e"></param>
        private void Cancel(MouseEventArgs e)
        {
            // Does the same navigation as Register, but with the signature of a mouse event
            // handler so it can be bound to a click directly.
            Navigation.NavigateTo("", false, false);
        }

        /// <summary>
        ///  AG-Register-Seite aufrufen
        /// </summary>
        /// <param name="args"></param>
        private void employerregister(Microsoft.AspNetCore.Components.Web.MouseEventArgs args)
        {
            // The relative path resolves against the base URI, so the target is
            // <base>/employerregister whichever page is current.
            Navigation.NavigateTo("employerregister", false, false);
        }

        /// <summary>
        /// Holt den Text zu einem gegebenen Schlüssel aus dem Ressourcebundle
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetValue(string key)
        {
            // The resource name "Employer" is fixed here, and every text on this page is looked up
            // through this helper together with the current URI.
            return ResUtils.GetResourceValue(Navigation.Uri, "Employer", key);
        }
    }
}
