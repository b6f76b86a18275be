/*
 * Holds one document's metadata, with validation messages on type and filename, and derives
 * display text from it: a short date from created and a localized type label that ResUtils looks
 * up from the ClassDocument resources.
 */
using ZalreNix.Shared.Resources;
using System;
using System.ComponentModel.DataAnnotations;

namespace ZalreNix.Shared
{
    public class Document
    {
        [Required]
        public DateTime created { get; set; }
        /// <summary>
        /// Formatted with the current culture's short date pattern.
        /// </summary>
        public string createdFormat { get { return created.ToShortDateString(); } }

        [Required(ErrorMessage = $"Der Dokumententyp muss definiert werden.")]
        public string type { get; set; }
        public string typeDe
        {
            get
            {
                // type must be non-null here, since ToLower is called on it. Matching ignores
                // case, so "PaySlip" yields the TypeDe_payslip text, while an unlisted value such
                // as "memo" is returned unchanged.
                switch (type.ToLower())
                {
                    case "payslip": { return GetValue("TypeDe_payslip"); }
                    case "wagestatement": { return GetValue("TypeDe_wagestatement"); }
                    case "bvg": { return GetValue("TypeDe_bvg"); }
                    case "other": { return GetValue("TypeDe_other"); }
                    case "timereport": { return GetValue("TypeDe_timereport"); }
                    case "review": { return GetValue("TypeDe_review"); }
                    case "contract": { return GetValue("TypeDe_contract"); }
                    case "general": { return GetValue("TypeDe_general"); }
                    case "applicationforms": { return GetValue("TypeDe_applicationforms"); }
                    default:
                        return type;
                }
            }
        }
        public string description { get; set; }
        public string link { get; set; }
        [Required(ErrorMessage = $"Ein Dokument muss ausgewählt werden.")]
        public string filename { get; set; }


        private static string GetValue(string key)
        {
            // The empty uri never contains zalrenix.net, so every label comes from ClassDocument
            // and never from ClassDocumentNET.
            return ResUtils.GetResourceValue("", "ClassDocument", key);
        }

    }
}
