namespace ZalreNix.Shared
{
    /// <summary>
    /// Kontaktdaten eines Arbeitgebers, der sich registrieren möchte
    /// </summary>
    public class ContactEmployer
    {
        /// <summary>
        /// Every field is a plain string without validation attributes, so ZIP codes and phone
        /// numbers keep whatever formatting they were given.
        /// </summary>
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyName { get; set; }
        public string JobTitle { get; set; }
        public string Street { get; set; }
        public string ZIPCode { get; set; }
        public string City { get; set; }
        public string PhoneNumber { get; set; }
        public string EMailAddress { get; set; }
    }
}
