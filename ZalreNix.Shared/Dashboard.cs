/*
 * Groups an employer's ID, name and logo with a UserInfo and a list of Document items for display.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZalreNix.Shared
{
    public class Dashboard
    {
        public string EmployerID { get; set; }
        public string Employername { get; set; }
        public string Companylogo { get; set; }

        public UserInfo userinfo { get; set; }
        public List<Document> ListDocuments { get; set; }

    }
}
