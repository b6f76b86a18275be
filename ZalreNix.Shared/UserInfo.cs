/*
 * Plain holder for a user's ID, mail address, mail link and display name.
 */
namespace ZalreNix.Shared
{
    public class UserInfo
    {
        public string UserID { get; set; }
        public string Mail { get; set; }
        public string MailLink { get; set; }
        public string Displayname { get; set; }
    }
}
