/*
 * Lets the user pick a PDF, a document type, a description and an optional date, then posts it to
 * "owndocsuploader". OnInitializedAsync loads the dashboards whose first entry supplies the
 * receiver's user ID. FilesReady reads the chosen file into filecontent and records its name on
 * doc. UploadFile sends the file as a multipart body part and the metadata as a JSON "filemodel"
 * header. A successful upload and Cancel both navigate back to the document list.
 */
using MatBlazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using ZalreNix.Shared.Resources;
using ZalreNix.Client.Shared;
using System.Text;
using ZalreNix.Shared;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Json;

namespace ZalreNix.Client.Pages
{

    [Authorize]
    [Route("/owndocsupload")]
    public partial class OwnDocsUpload
    {
        [Inject]
        NavigationManager Url { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        byte[] filecontent;

        private ZalreNix.Shared.Dashboard[] dashboards;

        /// <summary>
        /// Carries the chosen type and file name between the form, FilesReady and UploadFile.
        /// </summary>
        Document doc = new Document();
        List<string> list = new List<string>();



        string doctype = "";
        private DateTime? createddate { get; set; }


        class ItemType
        {
            public ItemType(string name, string type)
            {
                Name = name;
                Type = type;
            }

            public string Name { get; }
            public string Type { get; }
        }

        /// <summary>
        /// Field initializers cannot use instance members, which is why the label lookup called
        /// here is static; each item pairs a localized label with a type key.
        /// </summary>
        ItemType[] doctypeItems = {
            new ItemType(GetValueClassDocument("TypeDe_general"),"general"),
            new ItemType(GetValueClassDocument("TypeDe_other"),"other"),
            new ItemType(GetValueClassDocument("TypeDe_review"),"review"),
            new ItemType(GetValueClassDocument("TypeDe_applicationforms"),"applicationforms"),
            new ItemType(GetValueClassDocument("TypeDe_bvg"),"bvg"),
            new ItemType(GetValueClassDocument("TypeDe_payslip"),"payslip"),
            new ItemType(GetValueClassDocument("TypeDe_wagestatement"),"wagestatement"),
            new ItemType(GetValueClassDocument("TypeDe_contract"),"contract"),
            new ItemType(GetValueClassDocument("TypeDe_timereport"),"timereport")
        };
        private string EncodeString(string ToEncode)
        {
            // Takes the string's bytes in Encoding.Default and reads them back as Latin-1, one
            // character per byte.
            byte[] Bytes = Encoding.Default.GetBytes(ToEncode); 
            return Encoding.Latin1.GetString(Bytes);
        }

        public async Task UploadFile()
        {
            Filedata filedata = new Filedata();
            // Requires OnInitializedAsync to have finished with at least one dashboard; the first
            // entry's user is the receiver.
            filedata.receiverID = dashboards[0].userinfo.UserID;
            // A null or empty description is sent as "-", and without a chosen date the creation
            // time is the moment of upload.
            filedata.description = string.IsNullOrEmpty(description)
        ? "-"
        : description;
            filedata.description = EncodeString(filedata.description);
            if (createddate != null)
                filedata.created = (DateTime)createddate;
            else
                filedata.created = DateTime.Now;
            filedata.type = doc.type;
            var content = new MultipartFormDataContent();
            // The form field name is sent quoted; filecontent must already hold the PDF bytes from
            // FilesReady.
            content.Add(new ByteArrayContent(filecontent), "\"uploadFile\"", doc.filename);
            // The metadata is sent as Newtonsoft JSON in a request header, not as a second form
            // part.
            content.Headers.Add("filemodel", Newtonsoft.Json.JsonConvert.SerializeObject(filedata));
            var response = await Http.PostAsync("owndocsuploader",content );
            // The page returns to the list only when the upload succeeded.
            response.EnsureSuccessStatusCode();
            Url.NavigateTo("/OwnDocs", false, false);
        }

        private void Cancel(MouseEventArgs e)
        {
            Url.NavigateTo("/OwnDocs", false, false);
        }

        private async Task FilesReady(IMatFileUploadEntry[] files)
        {
            
            list = new List<string>();
            foreach (var file in files)
            {
                Console.WriteLine(file.Type);
                // Comparing upper-cased strings makes the MIME check case-insensitive; files of
                // any other type are skipped without a message.
                if (file.Type.ToUpper() == "application/pdf".ToUpper())
                {
                    list.Add("Dateiname: " + file.Name);
                    doc.created = DateTime.Now;
                    using (var fs = new MemoryStream())
                    {
                        await file.WriteToStreamAsync(fs);
                        // With several PDFs, each one overwrites filecontent, so only the last is
                        // uploaded while list names them all.
                        filecontent= fs.ToArray();
                    }
                    // The name is set once the content is read, so a submit before that is stopped
                    // by the required file name.
                    doc.filename = file.Name;
                }
            }
        }

        string _description;
        public string description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                // Triggers a re-render whenever the bound description changes.
                StateHasChanged();
            }
        }
        protected override async Task OnInitializedAsync()
        {
            Console.WriteLine("OnInitializedAsync");
            dashboards = await Http.GetFromJsonAsync<ZalreNix.Shared.Dashboard[]>("Dashboard");
        }

        private string GetValue(string key)
        {
            return ResUtils.GetResourceValue(Url.Uri, "OwnDocsUpload", key);
        }

        private static string GetValueClassDocument(string key)
        {
            // Static so the doctypeItems initializer can call it; unlike GetValue it passes no
            // page URI.
            return ResUtils.GetResourceValue("", "ClassDocument", key);
        }

    }
}
