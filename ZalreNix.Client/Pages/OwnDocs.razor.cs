/*
 * Shows the signed-in user's own documents as a sortable list. The array is fetched from "owndocs"
 * on initialization and again after a delete. SortData points sortedData at that same array and
 * sorts it in place by the column MatBlazor reports. Each row's link serves two purposes: for a
 * download, the response text goes to FileUtil.SaveAs through JS interop; for a delete,
 * "filedownload" is swapped for "filedelete" in the URL.
 */
using System.Net.Http;
using MatBlazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using ZalreNix.Shared;
using ZalreNix.Shared.Resources;
using ZalreNix.Client.Shared;
using System.Net.Http.Json;
using Newtonsoft.Json;

namespace ZalreNix.Client.Pages
{

    [Authorize]
    [Route("/owndocs")]
    public partial class OwnDocs
    {
        [Inject]
        NavigationManager Url { get; set; }
        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        /// <summary>
        /// Stays null until a non-empty list has arrived; after that it refers to the same array as
        /// documents, not a copy.
        /// </summary>
        private Document[] sortedData = null;
        private Dashboard[] dashboards;
        private Document[] documents;

        string link = "";

        private string GetValue(string key)
        {
            return ResUtils.GetResourceValue(Url.Uri, "OwnDocs", key);
        }


        protected override async Task OnInitializedAsync()
        {
            documents = await Http.GetFromJsonAsync<Document[]>("owndocs");
            // Called with no sort event only to expose the fetched array through sortedData.
            SortData(null);
        }

        private void SortData(MatSortChangedEvent sort)
        {
            // On a null or empty list the method returns before sortedData is assigned.
            if ((documents == null) || (documents.Count() == 0))
            {
                return;
            }

            // Arrays are references, so the Array.Sort calls below reorder documents as well.
            sortedData = documents;

            if (sort != null)
            {
                if (sort.Direction != MatSortDirection.None && !string.IsNullOrEmpty(sort.SortId))
                {
                    Comparison<Document> comparison = null;
                    switch (sort.SortId)
                    {
                        case "created":
                            comparison = (s1, s2) => DateTime.Compare(Convert.ToDateTime(s1.createdFormat), Convert.ToDateTime(s2.createdFormat));
                            break;

                        case "typeDe":
                            comparison = (s1, s2) => s1.type.CompareTo(s2.type);
                            break;
                        case "desc":
                            comparison = (s1, s2) => s1.description.CompareTo(s2.description);
                            break;
                        case "link":
                            comparison = (s1, s2) => s1.link.CompareTo(s2.link);
                            break;
                    }

                    // An unrecognised SortId leaves comparison null and the current order
                    // untouched.
                    if (comparison != null)
                    {
                        if (sort.Direction == MatSortDirection.Desc)
                        {
                            // Descending order negates the ascending result: where comparison
                            // gives 1 for a pair, this lambda gives -1, so that pair swaps places.
                            Array.Sort(sortedData, (s1, s2) => -1 * comparison(s1, s2));
                        }
                        else
                        {
                            Array.Sort(sortedData, comparison);
                        }
                    }
                }
            }
        }


        public async Task OnClickDownloadButton(Document singleDoc)
        {
            var result = await Http.GetStringAsync(singleDoc.link);
            FileUtil.SaveAs(JS, singleDoc.filename, result);
        }

        public async Task OnClickUploadButton()
        {
            Url.NavigateTo("/OwnDocsUpload", false, false);       
        }

        public async Task OnClickDeleteButton(Document singleDoc)
        {
            await Http.GetStringAsync(singleDoc.link.Replace("filedownload", "filedelete"));
            // Cleared first, then pointed at the refetched array in the server's order; a column
            // sort chosen earlier is not reapplied.
            sortedData = default;
            documents = await Http.GetFromJsonAsync<Document[]>("owndocs");
            sortedData = documents;
        }



    }
}
