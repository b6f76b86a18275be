namespace ZalreNix.Shared
{
    /// <summary>
    /// A mail that the server sends for the client: receiver, subject and HTML body.
    /// </summary>
    public class MailRequest
    {
        public string ToEmail { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
