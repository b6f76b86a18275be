/*
 * A page at /SecureNote for writing a note to an employer, with its markup built by hand in
 * BuildRenderTree. OnInitializedAsync fetches the user's info and the list of dashboards, then
 * sets dataIsLoaded and asks for a render. Until then only a waiting image is drawn. After that, a
 * tab group holds an EditForm whose employer select, subject field and message field write into
 * private fields. A valid submit posts those three values back to the server. Every visible label
 * comes from GetValue, keyed by the current URI and the page name.
 */
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using ZalreNix.Shared;
using ZalreNix.Shared.Resources;
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace ZalreNix.Client.Pages
{
    [Route("/SecureNote")]
    public class SecureNote : ComponentBase
    {
        [Inject]
        private NavigationManager Url { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        private ZalreNix.Shared.UserInfo userinfo;
        private ZalreNix.Shared.Dashboard[] dashboards;
        /// <summary>
        /// Model of the EditForm, so DataAnnotationsValidator validates this object; the selected
        /// employer, subject and message are kept in the separate fields below, not on it.
        /// </summary>
        ZalreNix.Shared.Dashboard dash = new ZalreNix.Shared.Dashboard();
        /// <summary>
        /// These start empty and are posted exactly as they stand by SubmitChanges.
        /// </summary>
        private string employerID = "";
        private string subject = "";
        private string message = "";


        /// <summary>
        /// Set only after both requests in OnInitializedAsync have finished; BuildRenderTree
        /// returns early while it is false.
        /// </summary>
        private bool dataIsLoaded = false;

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match elements across renders;
        /// each one must stay unique and tied to its position, and every Open call needs its
        /// matching Close.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "Title");
            builder.AddAttribute(1, "value", "Sichere Notiz");
            builder.CloseElement();
            builder.AddMarkupContent(2, " \r\n\r\n");
            builder.AddMarkupContent(3, "<h1>Sichere Notiz</h1>");

            // The early return keeps the form from rendering while dashboards is still null.
            if (!dataIsLoaded)
            {
                builder.AddMarkupContent(4, "<p><center><img src=\"images/waiting.gif\"></center></p>");
                return;
            }

            builder.OpenComponent<MatTabGroup>(5);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(tabs =>
            {
                tabs.OpenComponent<MatTab>(7);
                tabs.AddAttribute(8, "Label", "New");
                tabs.AddAttribute(9, "ChildContent", (RenderFragment)(tab =>
                {
                    tab.OpenComponent<EditForm>(10);
                    tab.AddAttribute(11, "Model", dash);
                    // Fires only when validation passes; SubmitChanges takes no argument, so the
                    // EditContext is not passed on.
                    tab.AddAttribute(12, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitChanges));
                    tab.AddAttribute(13, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                    {
                        form.OpenComponent<DataAnnotationsValidator>(14);
                        form.CloseComponent();
                        form.AddMarkupContent(15, "\r\n                ");

                        form.OpenElement(16, "div");
                        form.AddAttribute(17, "style", "display: flex; flex-direction: column; padding: 10px;");
                        form.AddAttribute(18, "class", "mat-elevation-z5 mdc-theme--surface");
                        form.OpenElement(19, "div");
                        form.AddAttribute(20, "style", "padding: 5px; border: 1px solid white;");

                        form.OpenElement(21, "p");
                        // The select lists Dashboard items but holds a string value: ValueSelector
                        // maps each item to its EmployerID, which is what employerID receives,
                        // while ItemTemplate shows the Employername.
                        form.OpenComponent<MatSelectValue<ZalreNix.Shared.Dashboard, string>>(22);
                        form.AddAttribute(23, "FullWidth", true);
                        form.AddAttribute(24, "Label", GetValue("SecureNoteEmployerSelect_Label"));
                        form.AddAttribute(25, "Items", dashboards);
                        form.AddAttribute(26, "ValueSelector", new Func<ZalreNix.Shared.Dashboard, string>(i => i.EmployerID));
                        form.AddAttribute(27, "Value", employerID);
                        // Value, ValueChanged and ValueExpression together form a two-way binding;
                        // the expression tells the component and the validation system which field
                        // it edits.
                        form.AddAttribute(28, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { employerID = value; }));
                        form.AddAttribute(29, "ValueExpression", (Expression<Func<string>>)(() => employerID));
                        form.AddAttribute(30, "ItemTemplate", (RenderFragment<ZalreNix.Shared.Dashboard>)(selectval => item =>
                        {
                            item.OpenElement(31, "span");
                            // The null-conditional renders nothing for a null item instead of
                            // throwing.
                            item.AddContent(32, selectval?.Employername);
                            item.CloseElement();
                        }));
                        form.CloseComponent();
                        form.AddMarkupContent(33, "\r\n                        ");
                        form.OpenComponent<ValidationMessage<string>>(34);
                        // Points at this component's employerID field, the same one named in
                        // ValueExpression above.
                        form.AddAttribute(35, "For", (Expression<Func<string>>)(() => employerID));
                        form.CloseComponent();
                        form.CloseElement();

                        form.AddMarkupContent(36, "\r\n                                <br><br>\r\n                        ");

                        form.OpenElement(37, "p");
                        form.OpenElement(38, "div");
                        form.AddAttribute(39, "class", "text-field-container");
                        form.OpenComponent<MatTextField<string>>(40);
                        form.AddAttribute(41, "Label", GetValue("MatTextFieldSubject_Label"));
                        form.AddAttribute(42, "Outlined", false);
                        form.AddAttribute(43, "FullWidth", true);
                        form.AddAttribute(44, "Value", subject);
                        form.AddAttribute(45, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { subject = value; }));
                        form.AddAttribute(46, "ValueExpression", (Expression<Func<string>>)(() => subject));
                        form.CloseComponent();
                        form.AddMarkupContent(47, "\r\n                            ");
                        form.OpenComponent<ValidationMessage<string>>(48);
                        form.AddAttribute(49, "For", (Expression<Func<string>>)(() => subject));
                        form.CloseComponent();
                        form.CloseElement();
                        form.CloseElement();

                        form.AddMarkupContent(50, "<br><br>\r\n                        ");

                        form.OpenElement(51, "p");
                        form.OpenElement(52, "div");
                        form.AddAttribute(53, "class", "text-field-container");
                        form.OpenComponent<MatTextField<string>>(54);
                        form.AddAttribute(55, "Label", GetValue("MatTextFieldText_Label"));
                        form.AddAttribute(56, "Outlined", false);
                        form.AddAttribute(57, "FullWidth", true);
                        // With TextArea set, the field renders as a multi-line box, and rows is
                        // passed through as the string "10".
                        form.AddAttribute(58, "rows", "10");
                        form.AddAttribute(59, "TextArea", true);
                        form.AddAttribute(60, "Value", message);
                        form.AddAttribute(61, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { message = value; }));
                        form.AddAttribute(62, "ValueExpression", (Expression<Func<string>>)(() => message));
                        form.CloseComponent();
                        form.AddMarkupContent(63, "\r\n                                ");
                        form.OpenComponent<ValidationMessage<string>>(64);
                        form.AddAttribute(65, "For", (Expression<Func<string>>)(() => message));
                        form.CloseComponent();
                        form.CloseElement();
                        form.CloseElement();

                        form.AddMarkupContent(66, "\r\n                        ");

                        form.OpenElement(67, "div");
                        form.OpenComponent<MatButton>(68);
                        // A submit button, so clicking it makes the EditForm validate and then
                        // raise OnValidSubmit.
                        form.AddAttribute(69, "Type", "submit");
                        form.AddAttribute(70, "Raised", true);
                        form.AddAttribute(71, "ChildContent", (RenderFragment)(button =>
                        {
                            button.AddContent(72, GetValue("MatButton_Submit"));
                        }));
                        form.CloseComponent();
                        form.CloseElement();

                        form.CloseElement();
                        form.CloseElement();
                    }));
                    tab.CloseComponent();
                }));
                tabs.CloseComponent();
                tabs.AddMarkupContent(73, "\r\n        ");

                // The second tab holds only a line break.
                tabs.OpenComponent<MatTab>(74);
                tabs.AddAttribute(75, "Label", "Archive");
                tabs.AddAttribute(76, "ChildContent", (RenderFragment)(tab =>
                {
                    tab.AddMarkupContent(77, "<br>");
                }));
                tabs.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Looks up a display string by passing the current URI, the page name "SecureNote" and the
        /// key to ResUtils.GetResourceValue.
        /// </summary>
        private string GetValue(string key)
        {
            return ResUtils.GetResourceValue(this.Url.Uri, "SecureNote", key);
        }

        /// <summary>
        /// The two requests run one after the other, the dashboard request starting only once the
        /// user info has arrived. An exception from either call leaves dataIsLoaded false, so the
        /// waiting image stays.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            userinfo = await Http.GetFromJsonAsync<ZalreNix.Shared.UserInfo>("SecureNote");
            dashboards = await Http.GetFromJsonAsync<ZalreNix.Shared.Dashboard[]>("Dashboard");
            dataIsLoaded = true;

            // Requests a render so that the tabs replace the waiting image.
            StateHasChanged();
        }

        /// <summary>
        /// Immutable name-and-type pair; both values are set only through the constructor.
        /// </summary>
        private class ItemType
        {
            public string Name { get; }
            public string Type { get; }

            public ItemType(string name, string type)
            {
                Name = name;
                Type = type;
            }
        }

        /// <summary>
        /// Posts an anonymous object built from the current employerID, subject and message. The
        /// response is awaited but not inspected, and the fields keep their values after posting.
        /// </summary>
        public async Task SubmitChanges()
        {
            await Http.PostAsJsonAsync("SecureNote", new { employerID, subject, message });
        }
    }
}
