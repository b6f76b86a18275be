using Microsoft.JSInterop;

namespace ZalreNix.Client
{
    /// <summary>
    /// Dateien aus der App im Browser speichern
    /// </summary>
    public static class FileUtil
    {
        /// <summary>
        /// Hands data, the file as base64 text as the server sends it, to the browser, which saves
        /// it under filename with the original bytes (saveAsFile in index.html).
        /// </summary>
        public static ValueTask SaveAs(IJSRuntime js, string filename, string data)
        {
            return js.InvokeVoidAsync("saveAsFile", filename, data);
        }
    }
}
