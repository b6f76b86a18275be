/*
 * Resolves a localized string by mapping a resource-file name onto one of the generated resource
 * classes in Resources.Pages and reading the key from that class's ResourceManager. The request
 * uri decides whether the NET variant is used, and the lowercased name then picks the class.
 * GetString returns the text for the thread's current UI culture. An unknown file name yields the
 * literal "missing Translation" instead of throwing, so callers such as Document.typeDe always get
 * a string back for known and unknown files alike.
 */
using ZalreNix.Shared.Resources.Pages;
using System;
using System.Linq;
using System.Text;

namespace ZalreNix.Shared.Resources
{
    public static class ResUtils
    {
        /// <summary>
        /// Returns the string for key from the resource file named resourcefile, picking the NET
        /// variant by host; uri must not be null, since Contains is called on it.
        /// </summary>
        public static string GetResourceValue(string uri, string resourcefile, string key)
        {
            // The host check is case-insensitive; any uri containing zalrenix.net switches to the
            // file with the NET suffix, so each page needs both variants registered below.
            if (uri.Contains("zalrenix.net", StringComparison.OrdinalIgnoreCase))
            {
                // The suffix is appended before lowercasing, so "Dashboard" with a zalrenix.net
                // uri becomes "DashboardNET" and then matches the dashboardnet case below.
                resourcefile += "NET";
            }

            // Lowercasing makes the file name case-insensitive, so "ClassDocument" and
            // "classdocument" reach the same case. Every resource class here is paired with a NET
            // counterpart, so a new page needs both cases or the NET host falls through to the
            // default.
            switch (resourcefile.ToLower())
            {
                case "accesscontrol":
                    {
                        // GetString(key) without a culture argument uses the current UI culture,
                        // not the static Culture property of the resource class, and
                        // ResourceManager returns null when the key is absent.
                        return AccessControl.ResourceManager.GetString(key);
                    }
                case "accesscontrolnet":
                    {
                        return AccessControlNET.ResourceManager.GetString(key);
                    }
                case "drawercontrol":
                    {
                        return DrawerControl.ResourceManager.GetString(key);
                    }
                case "drawercontrolnet":
                    {
                        return DrawerControlNET.ResourceManager.GetString(key);
                    }
                case "dashboard":
                    {
                        // Qualified because the model class ZalreNix.Shared.Dashboard would
                        // otherwise be found first by name lookup from inside this namespace.
                        return Resources.Pages.Dashboard.ResourceManager.GetString(key);
                    }
                case "dashboardnet":
                    {
                        return DashboardNET.ResourceManager.GetString(key);
                    }
                case "employerdata":
                    {
                        return Resources.Pages.Employerdata.ResourceManager.GetString(key);
                    }
                case "employerdatanet":
                    {
                        return Resources.Pages.EmployerdataNET.ResourceManager.GetString(key);
                    }
                case "index":
                    {
                        return Resources.Pages.Index.ResourceManager.GetString(key);
                    }
                case "indexnet":
                    {
                        return IndexNET.ResourceManager.GetString(key);
                    }
                case "mainlayout":
                    {
                        return MainLayout.ResourceManager.GetString(key);
                    }
                case "mainlayoutnet":
                    {
                        return MainLayoutNET.ResourceManager.GetString(key);
                    }
                case "employer":
                    {
                        return Resources.Pages.Employer.ResourceManager.GetString(key);
                    }
                case "employernet":
                    {
                        return Resources.Pages.EmployerNET.ResourceManager.GetString(key);
                    }
                case "employerregister":
                    {
                        return EmployerRegister.ResourceManager.GetString(key);
                    }
                case "employerregisternet":
                    {
                        return EmployerRegisterNET.ResourceManager.GetString(key);
                    }
                case "owndocs":
                    {
                        return OwnDocs.ResourceManager.GetString(key);
                    }
                case "owndocsnet":
                    {
                        return OwnDocsNET.ResourceManager.GetString(key);
                    }
                case "owndocsupload":
                    {
                        return OwnDocsUpload.ResourceManager.GetString(key);
                    }
                case "owndocsuploadnet":
                    {
                        return OwnDocsUploadNET.ResourceManager.GetString(key);
                    }
                case "userinfo":
                    {
                        // Fully qualified for the same reason as the dashboard case: the model
                        // class ZalreNix.Shared.UserInfo shares this name.
                        return ZalreNix.Shared.Resources.Pages.UserInfo.ResourceManager.GetString(key);
                    }
                case "userinfonet":
                    {
                        return ZalreNix.Shared.Resources.Pages.UserInfoNET.ResourceManager.GetString(key);
                    }
                case "securenote":
                    {
                        return SecureNote.ResourceManager.GetString(key);
                    }
                case "securenotenet":
                    {
                        return SecureNoteNET.ResourceManager.GetString(key);
                    }
                case "classdocument":
                    {
                        // This is the case reached from Document.typeDe, with keys of the form
                        // TypeDe_ followed by the lowercased type.
                        return ZalreNix.Shared.Resources.Pages.ClassDocument.ResourceManager.GetString(key);
                    }
                case "classdocumentnet":
                    {
                        return ZalreNix.Shared.Resources.Pages.ClassDocumentNET.ResourceManager.GetString(key);
                    }
                default:
                    {
                        // Unknown file names, including a NET name with no case of its own, return
                        // this fixed text rather than throwing; a known file with a missing key
                        // goes through GetString instead.
                        return "missing Translation";
                    }
            }
        }
    }
}
